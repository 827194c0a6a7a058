/*
 * Booking form with a single start date that defaults to tomorrow at midnight. The custom
 * GreaterThanCurrentDate attribute checks it.
 */
using BrisaRix.Portal.Client.ViewModels.CustomValidations;

namespace BrisaRix.Portal.Client.ViewModels.StudentSupport;

public class StudentSupportBookingViewModel
{
    [GreaterThanCurrentDate(ErrorMessage = "Date must be greater than current date")]
    public DateTime StartDate { get; set; } = DateTime.Today.AddDays(1);
}
