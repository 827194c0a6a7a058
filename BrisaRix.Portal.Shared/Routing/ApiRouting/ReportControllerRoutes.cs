/*
 * Builds the user profile report path "api/report/profile", exposed as a property.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class ReportControllerRoutes
    {
        internal const string Root = "api/report";
        internal const string Profile = "profile";

        public static string GetUserProfile => $"{Root}/{Profile}";
    }
}
