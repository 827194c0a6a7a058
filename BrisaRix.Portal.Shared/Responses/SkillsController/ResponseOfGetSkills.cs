/*
 * Holds two separate skill lists, one by type and one plain, each copied from whatever sequence is
 * assigned. Empty is a writable static field, so replacing it affects every caller.
 */
namespace BrisaRix.Portal.Shared.Responses.SkillsController;

public class ResponseOfGetSkills
{
    public static ResponseOfGetSkills Empty = new ResponseOfGetSkills();

    public IEnumerable<Skills> SkillsByType
    { 
        get => _skillsByType;
        set => _skillsByType = value.ToList();
    }

    public IEnumerable<Skills> SkillList
    { 
        get => _skills;
        set => _skills = value.ToList();
    }

    private List<Skills> _skillsByType = new List<Skills>();
    private List<Skills> _skills = new List<Skills>();

    public class Skills
    {
        public int Id { get; set; }
        public string Skill { get; set; } = string.Empty;
    }
}
