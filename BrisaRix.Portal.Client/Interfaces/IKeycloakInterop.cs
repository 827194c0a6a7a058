namespace BrisaRix.Portal.Components.Interfaces;

/// <summary>
/// Browser-side helpers of the Keycloak sign-in server. No caller uses a member yet.
/// </summary>
public interface IKeycloakInterop
{
}
