/*
 * Lists support staff with their working hours grouped by day; each day holds start and finish
 * pairs, which are kept as strings.
 */
namespace BrisaRix.Portal.Shared.Responses.UserSupportController;

public class ResponseOfGetStaffMembers
{
    public List<StaffMember> Staffs { get; set; } = new();

    public class StaffMember
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        /// <summary>
        /// This list may be null as well as empty, so callers must check for both.
        /// </summary>
        public List<AvailHours>? WorkingHours { get; set; }

        public class AvailHours
        {
            public string? Day { get; set; }
            public List<TimeStamps>? HourStamps { get; set; }
        }

        public class TimeStamps
        {
            public string? StartDate { get; set; }
            public string? FinishDate { get; set; }
        }
    }
}
