/*
 * Holds the course catalog filter choices. The nullable flags have a third, unset state distinct
 * from false, and CourseType is the only string that starts non-null.
 */
namespace BrisaRix.Portal.Client.ViewModels.Courses
{
    public class ProgramFiltersViewModel
    {
        public string Language { get; set; }
        public string CourseType { get; set; } = string.Empty;
        public string SearchString { get; set; }
        public int Pathway { get; set; }
        public bool? IsFree { get; set; }
        public bool? IsPaid { get; set; }
        public bool? IsStarterCourse { get; set; }
        public string? Enrolled { get; set; }
    }
}
