namespace BrisaRix.Portal.Shared.Constants;

/// <summary>
/// Role constants of the portal. App imports it; nothing in the portal reads a member yet.
/// </summary>
public static class PortalSystemRoleConstants
{
}
