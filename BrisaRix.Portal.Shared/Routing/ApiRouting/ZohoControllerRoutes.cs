/*
 * Builds paths for live course registration, login records and registration checks; two of them
 * spell the root out instead of using Root.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class ZohoControllerRoutes
    {
        internal const string Root = "api/zoho";
        internal const string LiveCourseRegister = "live-course-register";
        internal const string IsUserRegistered = "is-user-registered";
        internal const string LoginRecords = "login-records";

        public static string RegisterUserToLiveCourse() => $"api/zoho/{LiveCourseRegister}";

        public static string UpdateLoginRecords() => $"api/zoho/{LoginRecords}";

        /// <summary>
        /// Name "n" gives "api/zoho/is-user-registered/n", with the name used as a path segment
        /// exactly as given.
        /// </summary>
        public static string IsUserRegisteredRoute(string liveCourseName) => $"{Root}/{IsUserRegistered}/{liveCourseName}";
    }
}
