/*
 * Builds account API paths; MaintainSession begins with a slash, unlike the other relative paths
 * here.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class AccountControllerRoutes
    {
        internal const string Root = "api/account";

        internal const string ChangePassword = "changepw";

        public const string MaintainSession = "/maintain-session";

        /// <summary>
        /// Gives "api/account/changepw", spelling the root out rather than reading Root.
        /// </summary>
        public static string PostChangePassword() => $"api/account/{ChangePassword}";
    }
}
