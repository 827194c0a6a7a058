namespace BrisaRix.Portal.Shared.Utils;

/// <summary>
/// Role helpers. App imports it; nothing in the portal calls a member yet.
/// </summary>
public static class SystemRoleUtils
{
}
