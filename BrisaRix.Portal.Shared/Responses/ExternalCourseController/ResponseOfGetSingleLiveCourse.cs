/*
 * Holds one live course for the portal. It strips the description when the description is set, and
 * it works out from the two dates whether the course is running or has ended.
 */
using BrisaRix.Portal.Shared.Extensions;

namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfGetSingleLiveCourse
{
    public string Id { get; init; }
    public string Name { get; init; }
    public string Number { get; set; }
    private string _courseDescription = string.Empty;

    public string Description
    {
        get => _courseDescription;
        // Every assigned value is stored only after StripAboutThisCourseSection has processed it,
        // so the getter never returns the raw input.
        set => _courseDescription = value.StripAboutThisCourseSection();
    }

    public DateTime? StartDate { get; init; }
    public DateTime? EndDate { get; set; }
    public string ImagePath { get; init; }
    public string CoursePath { get; set; }
    public string LiveEventLink { get; set; } = string.Empty;
    public bool InvitationOnly { get; set; }

    /// <summary>
    /// Null unless both dates are set. True only while the local time now is strictly after
    /// StartDate and strictly before EndDate.
    /// </summary>
    public bool? HasStarted 
        => (StartDate != null && EndDate != null) ? StartDate < DateTime.UtcNow.ToLocalTime() && EndDate > DateTime.UtcNow.ToLocalTime() : null;

    /// <summary>
    /// Null unless both dates are set. It does not check StartDate, so it is true once the local
    /// time is past EndDate.
    /// </summary>
    public bool? HasEnded 
        => (StartDate != null && EndDate != null) ? EndDate < DateTime.UtcNow.ToLocalTime() : null;

}
