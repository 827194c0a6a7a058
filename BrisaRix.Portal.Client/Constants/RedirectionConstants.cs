namespace BrisaRix.Portal.Client.Constants;

/// <summary>
/// Redirection paths. App imports it; nothing in the built portal reads a member yet.
/// </summary>
public static class RedirectionConstants
{
}
