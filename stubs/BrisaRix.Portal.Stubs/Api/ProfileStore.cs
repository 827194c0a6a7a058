// Stand-in for the portal database's profile tables: each user's work experience, certifications
// (ids of CertificationCollection with the user's number) and skills (ids of SkillCollection), kept
// in memory per user id and seeded from Data/profiles.json.
using BrisaRix.Portal.Shared.Constants;
using static BrisaRix.Portal.Shared.Responses.UserController.ResponseOfQueryExperienceByUser;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class ProfileStore
{
    public sealed class CertificationEntry
    {
        public int Id { get; set; }
        public string CertificationNumber { get; set; } = string.Empty;
    }

    public sealed class UserProfile
    {
        public int UserId { get; set; }
        public List<Experience> Experience { get; set; } = [];
        public List<CertificationEntry> Certifications { get; set; } = [];
        public List<int> Skills { get; set; } = [];
    }

    private readonly object _gate = new();
    private readonly Dictionary<int, UserProfile> _profiles;
    private int _lastExperienceId;

    public ProfileStore(IEnumerable<UserProfile> seed)
    {
        _profiles = seed.ToDictionary(p => p.UserId);
        _lastExperienceId = _profiles.Values.SelectMany(p => p.Experience).Select(e => e.Id).DefaultIfEmpty().Max();
    }

    public static ProfileStore LoadSeed() => new(SeedData.Load<List<UserProfile>>("profiles"));

    /// <summary>Runs a read or a change on the user's profile (made empty on first use) under the store's lock.</summary>
    public T Use<T>(int userId, Func<UserProfile, T> use)
    {
        lock (_gate)
        {
            if (!_profiles.TryGetValue(userId, out var profile))
                _profiles[userId] = profile = new UserProfile { UserId = userId };
            return use(profile);
        }
    }

    /// <summary>The names of the skills the user's profile holds.</summary>
    public List<string> SkillNames(int userId) => Use(userId, p => p.Skills.Select(SkillName).OfType<string>().ToList());

    public int NextExperienceId() => Interlocked.Increment(ref _lastExperienceId);

    public static Experience Copy(Experience e) => new()
    {
        Id = e.Id, UserId = e.UserId, Place = e.Place, Career = e.Career, Description = e.Description,
        ExperienceType = e.ExperienceType, CompanyPhoneNumber = e.CompanyPhoneNumber, StartDate = e.StartDate, FinalDate = e.FinalDate,
    };

    /// <summary>The skill's name in either collection, or null for an unknown id.</summary>
    public static string? SkillName(int id) =>
        SkillCollection.HardSkills.TryGetValue(id, out var hard) ? hard
        : SkillCollection.SoftSkills.TryGetValue(id, out var soft) ? soft : null;

    /// <summary>The id of the skill of that name in either collection.</summary>
    public static int SkillId(string name) => SkillCollection.HardSkills.Concat(SkillCollection.SoftSkills).Single(s => s.Value == name).Key;

    public static IDictionary<int, string>? SkillsOfType(int type) =>
        type == SkillTypes.HardSkillId ? SkillCollection.HardSkills
        : type == SkillTypes.SoftSkillId ? SkillCollection.SoftSkills : null;
}
