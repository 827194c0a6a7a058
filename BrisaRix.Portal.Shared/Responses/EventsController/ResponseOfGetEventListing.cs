/*
 * Carries one listed event as settable data with no behaviour; its text members start as empty
 * strings.
 */
namespace BrisaRix.Portal.Shared.Responses.EventsController.ResponseOfGetEventListing;

/// <summary>
/// One event of the event listing.
/// </summary>
public class Event
{
    public int Id { get; set; }
    public string Title { get; set; } = string.Empty;
    public string EventDescription { get; set; } = string.Empty;
    public string ImageUrl { get; set; } = string.Empty;
    public string Organizer { get; set; } = string.Empty;
    /// <summary>
    /// The dates are plain strings, and unlike the members above, both stay null until set.
    /// </summary>
    public string StartDate { get; set; }
    public string EndDate { get; set; }
    public string EventUrl { get; set; } = string.Empty;
}
