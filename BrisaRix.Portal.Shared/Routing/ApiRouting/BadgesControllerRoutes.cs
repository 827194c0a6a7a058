/*
 * Builds badge API paths under "api/badges".
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class BadgesControllerRoutes
{
    internal const string Root = "api/badges";

    internal const string Courses = "courses";
    
    internal const string AwardedBadges = "awardedBadges";
    
    /// <summary>
    /// With no subject the result is "api/badges"; subject "s1" gives "api/badges?sub=s1", with the
    /// subject appended as given.
    /// </summary>
    public static string GetAllBadges(string? subject = null) =>
        Root + (subject != null ? "?sub=" + subject : string.Empty);
    
    public static string GetAwardedBadges() => $"api/badges/{AwardedBadges}";
    
    /// <summary>
    /// Badge id "b1" gives "api/badges/b1/courses".
    /// </summary>
    public static string GetCoursesByBadgeId(string badgeId) => $"{Root}/{badgeId}/{Courses}";
}
