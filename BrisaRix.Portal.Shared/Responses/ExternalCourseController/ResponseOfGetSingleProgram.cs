/*
 * Holds one program's catalogue data: text, links, media, badges, organizations, job-market
 * figures and effort. It can be filled in two ways. The full constructor copies every argument
 * into its matching property. The parameterless constructor and object initializers rely on the
 * property defaults instead. The type adds no checks or derived values. Empty is a ready-made
 * blank instance for use where no program is available.
 */
using BrisaRix.Portal.Shared.Responses.BadgesController;

namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfGetSingleProgram
{
    /// <summary>
    /// Leaves every property without an initializer at its default. Strings other than CardImageUrl
    /// and ProgramUrl are null, numbers are zero and flags are false.
    /// </summary>
    public ResponseOfGetSingleProgram()
    {
    }

    /// <summary>
    /// Assigns each argument to its property unchanged. Null badges or organizations therefore
    /// replace the defaults, because no argument is checked or defaulted.
    /// </summary>
    public ResponseOfGetSingleProgram(string uuid, string title, string subtitle, string type, string statusValue,
        string overview, string marketingSlug, string marketingUrl, string bannerImageUrl,
        string bannerVideoUrl, bool hidden,
        IEnumerable<ResponseOfGetBadges.Badge> badges, IEnumerable<string> authoringOrganizations,
        string cardImageUrl, int estimatedYearlySalary, int positionsToOpen, int filledPositionsPercent,
        int? totalHoursOfEffort, string programUrl, bool isFree)
    {
        Uuid = uuid;
        Title = title;
        Subtitle = subtitle;
        Type = type;
        StatusValue = statusValue;
        Overview = overview;
        MarketingSlug = marketingSlug;
        MarketingUrl = marketingUrl;
        BannerImageUrl = bannerImageUrl;
        BannerVideoUrl = bannerVideoUrl;
        Hidden = hidden;
        Badges = badges;
        AuthoringOrganizations = authoringOrganizations;
        CardImageUrl = cardImageUrl;
        EstimatedYearlySalary = estimatedYearlySalary;
        PositionsToOpen = positionsToOpen;
        FilledPositionsPercent = filledPositionsPercent;
        TotalHoursOfEffort = totalHoursOfEffort;
        ProgramUrl = programUrl;
        IsFree = isFree;
    }

    /// <summary>
    /// This is one shared instance created by the parameterless constructor. Its setters are
    /// public, so a change made through Empty is seen by every caller that uses it.
    /// </summary>
    public static readonly ResponseOfGetSingleProgram Empty = new();

    public string Uuid { get; set; }

    public string Title { get; set; }

    public string Subtitle { get; set; }

    /// <summary>
    /// Starts as an empty list, so objects built without the full constructor never enumerate a
    /// null badge collection unless one is assigned.
    /// </summary>
    public IEnumerable<ResponseOfGetBadges.Badge> Badges { get; set; } = new List<ResponseOfGetBadges.Badge>();

    public string Type { get; set; }

    public string StatusValue { get; set; }

    public string Overview { get; set; }

    public string MarketingSlug { get; set; }

    public string MarketingUrl { get; set; }

    public string BannerImageUrl { get; set; }

    public string BannerVideoUrl { get; set; }

    public bool Hidden { get; set; }

    /// <summary>
    /// Defaults to empty text only on the parameterless path. The full constructor sets it to
    /// whatever is passed.
    /// </summary>
    public string CardImageUrl { get; set; } = string.Empty;

    /// <summary>
    /// Has no initializer, so after the parameterless constructor it is null rather than empty.
    /// </summary>
    public IEnumerable<string> AuthoringOrganizations { get; set; }

    public int EstimatedYearlySalary { get; set; }

    public int PositionsToOpen { get; set; }

    public int FilledPositionsPercent { get; set; }

    /// <summary>
    /// Nullable, unlike the other counts, so a missing effort figure stays null instead of becoming
    /// zero.
    /// </summary>
    public int? TotalHoursOfEffort { get; set; }

    public string ProgramUrl { get; set; } = string.Empty;

    public bool IsFree { get; set; }
}
