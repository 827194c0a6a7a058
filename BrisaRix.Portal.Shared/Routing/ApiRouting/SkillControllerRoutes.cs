/*
 * Builds skill API paths; setting and unsetting skills share the bare "api/skill" path.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class SkillControllerRoutes
    {
        internal const string Root = "api/skill";
        internal const string Student = "student";

        public static string GetSkillByType(int typeId) => $"{Root}/{typeId}";

        public static string SetSkills() => $"{Root}";

        public static string UnSetSkills() => $"{Root}";

        /// <summary>
        /// Type 2 with a null user gives "api/skill/student/2?id=" with an empty value.
        /// </summary>
        public static string GetStudentSkillsBySkillType(int skillType, int? userId) => $"{Root}/{Student}/{skillType}?id={userId}";
    }
}
