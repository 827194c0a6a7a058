/*
 * Skill entry: a numeric id and a name that is empty by default.
 */
namespace BrisaRix.Portal.Shared.Request.SkillsController
{
    public class RequestOfSkills
    {
        public int Id { get; set; }
        public string SkillName { get; set; } = string.Empty;
    }
}
