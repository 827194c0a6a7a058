/*
 * Builds experience API paths; getting, creating and updating all return the bare
 * "api/experience", and the id-based get and delete share one path.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class ExperienceControllerRoutes
    {
        internal const string Root = "api/experience";
        internal const string Student = "student";
        

        public static string GetUserExperience() => $"{Root}";

        public static string CreateUserExperience() => $"{Root}";

        public static string UpdateUserExperience() => $"{Root}";

        public static string DeleteUserExperience(int experienceId) => $"{Root}/{experienceId}";

        public static string GetUserExperienceById(int experienceId) => $"{Root}/{experienceId}";

        /// <summary>
        /// Id 4 gives "api/experience/student?id=4".
        /// </summary>
        public static string GetStudentExperience(int id) => $"{Root}/{Student}?id={id}";
    }
}
