/*
 * Builds relative identity account paths with no root prefix; all members are internal, so only
 * this assembly can use them.
 */
namespace BrisaRix.Portal.Shared.Routing.IdentityRouting;

public class IdentityAccountControllerRoutes
{
    internal const string ChangePassword = "changepw";
    
    internal const string GetUser = "getuser";

    internal const string UpdateUser = "updateuser";

    internal static string PostChangePassword() => ChangePassword;

    /// <summary>
    /// Uid "u1" gives "getuser/u1".
    /// </summary>
    internal static string GetIdentityUser(string identityUid) => $"{GetUser}/{identityUid}";

    internal static string PutIdentityUserProperties() => UpdateUser;

}
