namespace BrisaRix.Portal.Shared.Request.UserSupportController;

/// <summary>
/// A support session booked with a staff member at a start time.
/// </summary>
public class RequestOfUserSupportBooking
{
    public string StaffMemberID { get; set; } = string.Empty;
    public DateTime StartDate { get; set; }
}
