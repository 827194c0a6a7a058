/*
 * Central table of the portal's client-side paths. Constants and static fields hold fixed routes.
 * The static builder methods append an id or name segment to a base path, so links to single items
 * are formed in one place.
 */
namespace BrisaRix.Portal.Client.Routing;

public class ClientRouting
{
    public const string HomeRoute = "/home";
    public const string AnonymousHomeRoute = "/dashboard";
    /// <summary>
    /// Builders put the id after the base route with a slash, e.g. AdditionalCoursesById(7) gives
    /// "/additionalCourses/7" and JobById(42) gives "/jobs/details/42".
    /// </summary>
    public static string AdditionalCoursesById(int additionalCoursesId) => $"{AdditionalCoursesRoute}/{additionalCoursesId}";
    public static string JobById(int jobId) => $"{JobDetailsRoute}/{jobId}";
    public static string EventById(int eventId) => $"{EventDetailsRoute}/{eventId}";
    /// <summary>
    /// Two segments are appended in order, e.g. BadgeCardRoute("b1", "intro") gives
    /// "/badges/b1/intro"; both strings go into the path exactly as passed.
    /// </summary>
    public static string BadgeCardRoute(string badgeEntityId, string badgeName) => $"{BadgesRoute}/{badgeEntityId}/{badgeName}";
    /// <summary>
    /// These builders join literal base text rather than the constants below, though the results
    /// match CertificationsRoute, PathwaysRoute, BootcampsRoute and CoursesRoute plus a slash and
    /// the given value.
    /// </summary>
    public static string CertificationsUuid(string Uuid) => "/certifications/" + Uuid;
    public static string PathwaysUuid(string Uuid) => "/pathways/" + Uuid;
    public static string BootcampsUuid(string Uuid) => "/bootcamp/" + Uuid;
    public static string CourseById(string courseId) => "/courses/" + courseId;
    
    /// <summary>
    /// Builds under the same base text as LiveEventsCoursesRoute, so LiveCourseById("abc") gives
    /// "/live-events/abc".
    /// </summary>
    public static string LiveCourseById(string courseId) => "/live-events/" + courseId;
    
    public const string ConfigurationsRoute = "/configuration";
    public const string LogoutRoute = "/authentication/logout";
    public const string PathwaysRoute = "/pathways";
    public const string CertificationsRoute = "/certifications";
    public const string BootcampsRoute = "/bootcamp";
    public const string CoursesRoute = "/courses";
    public const string BadgesRoute = "/badges";
    public const string AdditionalCoursesRoute = "/additionalCourses";
    public const string JobsRoute = "/jobs";
    /// <summary>
    /// JobById appends ids to this details path, not to JobsRoute.
    /// </summary>
    public const string JobDetailsRoute = "/jobs/details";
    public const string MessagesRoute = "/messages";
    public const string StudentProfileRoute = "/student-profile";
    public const string EnrolledCoursesRoute = "/enrolledCourses";
    public const string FeedbacksRoute = "/feedback";
    public const string LoginRoute = "/authentication/login";
    public const string SuccessRoute = "/payment/success";
    public const string HireNowRoute = "/hire-now";
    public const string HireNowDetailsRoute = "/hire-now/details";
    public const string EventsRoute = "/events";
    /// <summary>
    /// EventById appends ids here; its first segment is "event", not the "events" of EventsRoute.
    /// </summary>
    public const string EventDetailsRoute = "/event/details";
    public const string GiftCardsRoute = "/giftcards";
    public const string DailyNewsRoute = "/news";
    public const string MitreAttackMatrixRoute = "/mitre-attack";
    public const string CtfRoute = "/ctf";
    public const string JuiceShop = "/juice-shop";

    public const string LiveEventsCoursesRoute = "/live-events";

    public static string JobPostsRoute = "/job-posts";
    public static string SettingsRoute = "/settings";
    public static string ContactedStudentsRoute = "/contacted-students";
    public static string CompanyProfileRoute = "/company-profile";

    public const string CommunityRoute = "/community";

    public static string ManageJob = "/manage-job";

    public const string PricingRoute = "/pricing";
    public static string BannerConfigurationsRoute = "/configuration/banner-settings";
    public static string CourseConfigurationsRoute = "/configuration/course-settings";
    /// <summary>
    /// Carries a tab query parameter on the home path, so it is a full relative URL rather than a
    /// bare route.
    /// </summary>
    public static string HomeWithUpgradeTabRoute = "/home?tab=upgrade";
    /// <summary>
    /// These two point at specific pathway entries by fixed identifier, in the same form
    /// PathwaysUuid produces.
    /// </summary>
    public static string CyberSecurityAnalystPathway = "/pathways/c31f9db6-5099-43ac-a718-fc7814a9f65f";
    public static string PenetrationTestingPathway= "/pathways/4e821f11-df4e-40ab-a760-77c77ec28c23";
    public const string Recordings = "/recordings";

    public const string AITools = "/ai-job-search";
}
