namespace BrisaRix.Portal.Shared.Constants;

/// <summary>
/// Application-wide constants. App imports it; nothing in the portal reads a member yet.
/// </summary>
public static class ApplicationConstants
{
}
