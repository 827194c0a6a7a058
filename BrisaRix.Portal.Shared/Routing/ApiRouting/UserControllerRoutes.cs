/*
 * Builds user API paths. It inherits QueryStringHandler, yet every member is static and none reads
 * the inherited query state.
 */
using BrisaRix.Portal.Shared.Pagination;

namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class UserControllerRoutes : QueryStringHandler
    {
        internal const string Root = "api/user";
        internal const string UserInfo = "userinfo";
        internal const string SetAdditionalInfo = "set-additional-info";
        internal const string UserList = "list";
        internal const string Student = "student";
        internal const string ContactedStudentsList = "contacted";
        internal const string UpdateImage = "update-image";
        internal const string AIEngine = "ai-engine";

        public static string GetUser() => $"{Root}";

        /// <summary>
        /// Null gives "api/user/userinfo"; "es" gives "api/user/userinfo?language=es", without the
        /// slash before "?" that NewsControllerRoutes.GetNews leaves.
        /// </summary>
        public static string GetUserInfo(string? lang = null) => $"api/user/{UserInfo}{(lang == null ? string.Empty : $"?language={lang}")}";

        /// <summary>
        /// The JSON text is placed after "json=" as given, so it must already be encoded for a
        /// query string.
        /// </summary>
        public static string GetUserListingRoute(string encodedJson) => $"{Root}/{UserList}?json={encodedJson}";

        public static string GetContactedStudentsListingRoute(string encodedJson) => $"{Root}/{ContactedStudentsList}?json={encodedJson}";

        /// <summary>
        /// Gives the same text as GetUser, the bare "api/user".
        /// </summary>
        public static string PutProfileProperties() => $"{Root}";

        public static string PutProfileImage() => $"api/user/{UpdateImage}";

        public static string PostAdditionalInfo() => $"api/user/{SetAdditionalInfo}";

        public static string PostPremiumUserToAIEngine() => $"api/user/{AIEngine}";

        /// <summary>
        /// Subject "s1" gives "api/user/student?sub=s1".
        /// </summary>
        public static string GetStudent(string sub) => $"{Root}/{Student}?sub={sub}";
    }
}
