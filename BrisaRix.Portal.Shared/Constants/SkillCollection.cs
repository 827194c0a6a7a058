/*
 * Holds fixed skill catalogues keyed by integer id, split into hard and soft skills, with an
 * extension method that orders either one by name. The two catalogues share one id space without
 * overlap: hard skills use 1–20 and 35–41, and soft skills use 21–34 and 42–44. An id alone
 * therefore shows which catalogue it belongs to.
 */
namespace BrisaRix.Portal.Shared.Constants;

public static class SkillCollectionExtensions
{
    /// <summary>
    /// Returns a new dictionary ordered by value, using a case-insensitive ordinal comparison, and
    /// leaves the input unchanged. For example, {19 "GIT", 16 "SPLUNK", 20 "CI/CD"} gives CI/CD,
    /// GIT, SPLUNK. The order lasts only because a freshly built Dictionary enumerates in insertion
    /// order. An empty input gives an empty result, and a null input throws from OrderBy.
    /// </summary>
    public static IDictionary<int, string> Sort(this IDictionary<int, string> skills)
    {
        return skills
            .OrderBy(kvp => kvp.Value, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }
}

public class SkillCollection
{
    /// <summary>
    /// The readonly modifier fixes only the reference, so entries can still be added or removed
    /// through IDictionary, and every reader sees those changes.
    /// </summary>
    public static readonly IDictionary<int, string> HardSkills = new Dictionary<int, string>
    {
        { 1, "SCRIPTING" },
        { 2, "INCIDENT RESPONSE" },
        { 3, "NETWORK TROUBLESHOOTING" },
        { 4, "MALWARE ANALYSIS" },
        { 5, "OPERATING SYSTEMS EXPERTISE" },
        { 6, "CLOUD ADMINISTRATION" },
        { 7, "THREAT KNOWLEDGE" },
        { 8, "NETWORK ADMINISTRATION" },
        { 9, "NETWORK SECURITY CONTROL" },
        { 10, "RISK MANAGEMENT" },
        { 11, "VULNERABILITY MANAGEMENT" },
        { 12, "CRYPTOGRAPHY" },
        { 13, "PENETRATION TESTING" },
        { 14, "DIGITAL FORENSICS" },
        { 15, "RISK ASSESSMENT" },
        { 16, "SPLUNK" },
        { 17, "SECURITY MONITORING" },
        { 18, "VERSION CONTROL" },
        { 19, "GIT" },
        { 20, "CI/CD" },
        { 35, "SECURITY ANALYST" },
        { 36, "SECURITY JR.ENGINEER" },
        { 37, "VULNERABILITY ASSESSMENT" },
        { 38, "INFORMATION TECHNOLOGY" },
        { 39, "INFORMATION SECURITY" },
        { 40, "COMPLIANCE" },
        { 41, "MITIGATION" }
    };

    /// <summary>
    /// Soft-skill ids fill the gaps left by the hard skills: 21–34, then 42–44.
    /// </summary>
    public static readonly IDictionary<int, string> SoftSkills = new Dictionary<int, string>
    {
        { 21, "RELATIONSHIP" },
        { 22, "COMMUNICATION" },
        { 23, "TRUSTWORTHINESS" },
        { 24, "COLLABORATION" },
        { 25, "ADAPTABILITY" },
        { 26, "CRITICAL THINKING" },
        { 27, "PRESENTATION SKILLS" },
        { 28, "MANAGEMENT SKILLS" },
        { 29, "PROBLEM-SOLVING ABILITY" },
        { 30, "LOGICAL REASONING" },
        { 31, "TEAM LEADERSHIP" },
        { 32, "LEARNING CAPACITY" },
        { 33, "RESEARCH" },
        { 34, "CREATIVITY" },
        { 42, "INTERPERSONAL SKILLS" },
        { 43, "PROJECT MANAGEMENT" },
        { 44, "PRE-SALES ENGINEERING" }
    };
}
