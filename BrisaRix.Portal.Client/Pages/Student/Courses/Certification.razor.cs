/*
 * Pairs an optional string value with the time at which it expires.
 */
namespace BrisaRix.Portal.Client.Pages.Student.Courses;

internal class LiveEventStored
{
    public string? Value { get; set; }
    public DateTime Expiry { get; set; }
}
