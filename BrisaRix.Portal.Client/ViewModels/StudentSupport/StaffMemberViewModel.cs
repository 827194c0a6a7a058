/*
 * Maps a staff member response into nested view models: each member has a list of days, and each
 * day has a list of start and finish time pairs. The constructors copy the response tree level by
 * level with Select and ToList, so the view model holds its own lists rather than the response's.
 * Times stay as the strings the response provides.
 */
using BrisaRix.Portal.Shared.Responses.UserSupportController;

namespace BrisaRix.Portal.Client.ViewModels.StudentSupport;

public class StaffMemberViewModel
{
    /// <summary>
    /// Leaves every property null, including WorkingHours.
    /// </summary>
    public StaffMemberViewModel()
    {
        // Parameters not required.
    }

    public StaffMemberViewModel(ResponseOfGetStaffMembers.StaffMember responseOfGetStaffMembers)
    {
        Id = responseOfGetStaffMembers.Id;
        Name = responseOfGetStaffMembers.Name;
        Email = responseOfGetStaffMembers.Email;
        // Builds a new AvailHours per response day, which in turn builds its time pairs. A null
        // WorkingHours collection in the response makes Select throw ArgumentNullException.
        WorkingHours = responseOfGetStaffMembers.WorkingHours.Select(
                workingHours => new AvailHours(workingHours))
            .ToList();
    }

    public string? Id { get; set; }
    public string? Name { get; set; }
    public string? Email { get; set; }
    public List<AvailHours>? WorkingHours { get; set; }

    /// <summary>
    /// A shared empty list of staff members, not a single empty member; anything added to it is
    /// seen by every user of Empty.
    /// </summary>
    public static readonly List<StaffMemberViewModel> Empty = new();

    public class AvailHours
    {
        public AvailHours(ResponseOfGetStaffMembers.StaffMember.AvailHours availHours)
        {
            Day = availHours.Day;
            // A null HourStamps collection in the response makes Select throw
            // ArgumentNullException.
            HourStamps = availHours.HourStamps.Select(
                    timeStamps => new TimeStamps(timeStamps))
                .ToList();
        }

        public string? Day { get; set; }
        public List<TimeStamps>? HourStamps { get; set; }
    }

    public class TimeStamps
    {
        public TimeStamps(ResponseOfGetStaffMembers.StaffMember.TimeStamps timeStamps)
        {
            StartDate = timeStamps.StartDate;
            FinishDate = timeStamps.FinishDate;
        }

        public string? StartDate { get; set; }
        public string? FinishDate { get; set; }
    }
}
