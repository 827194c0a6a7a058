/*
 * Holds the navigation menu labels as constants. The single-word labels come from nameof, so each
 * equals its own identifier. The multi-word ones are spelled out with spaces, so their text can
 * differ from their identifier.
 */
namespace BrisaRix.Portal.Client.Shared.NavMenuResources;

public static class NavMenuConstant
{
    public const string Home = nameof(Home);
    public const string Courses = nameof(Courses);
    public const string LiveEvents = "Live Events";
    public const string Pathways = nameof(Pathways);
    public const string CaptureTheFlag = "Capture The Flag";
    public const string Events = nameof(Events);
    public const string News = nameof(News);
    public const string AITools = "AI Job Search";
    public const string CareerCoaching = "Career Coaching";
}
