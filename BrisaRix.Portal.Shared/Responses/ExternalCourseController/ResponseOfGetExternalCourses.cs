/*
 * Holds one page of external courses along with its paging numbers. The nested course model
 * derives timing flags and a progress state from its stored values.
 */
using BrisaRix.Portal.Shared.Extensions;
using BrisaRix.Portal.Shared.Enums;

namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfGetExternalCourses
{
    public int NumberOfPages { get; set; }
    public List<Course> ExternalCourses { get; set; } = new();
    public bool ArePathwayCourses { get; set; }
    public int NextPage { get; set; }
    public int PreviousPage { get; set; }
    public int TotalCourses { get; set; }

    public static readonly ResponseOfGetExternalCourses Empty = new();
    /// <summary>
    /// NullCourses has a null list while Empty has an empty one, so callers can tell the two cases
    /// apart; each is a single shared instance.
    /// </summary>
    public static readonly ResponseOfGetExternalCourses NullCourses = new() { ExternalCourses = null };

    public class Course
    {
        public string Id { get; init; }
        public string CourseName { get; init; }
        public string Description
        {
            get => _courseDescription;
            // Every assigned description passes through StripAboutThisCourseSection, and the
            // getter returns that stored result rather than the raw input.
            set => _courseDescription = value.StripAboutThisCourseSection();
        }
        public DateTime? StartDate { get; init; }
        public string StartDateDisplay { get; init; }
        public DateTime? EndDate { get; set; }
        public string Organization { get; init; }
        public string CourseNumber { get; init; }
        public string ImagePath { get; init; }
        public string CoursePath { get; set; }
        public int CompletionPercent { get; set; } = 0;
        public bool InvitationOnly { get; set; } = false;
        public bool IsEnrolled { get; set; }

        private string _courseDescription = string.Empty;

        /// <summary>
        /// Null when either date is missing; otherwise true only while now lies strictly between
        /// start and end. For example, a course that ended yesterday gives false here and true from
        /// HasEnded.
        /// </summary>
        public bool? HasStarted =>
            StartDate is null || EndDate is null
                ? null
                : StartDate < DateTime.UtcNow && EndDate > DateTime.UtcNow;

        public bool? HasEnded =>
            StartDate is null || EndDate is null
                ? null
                : EndDate < DateTime.UtcNow;

        public CourseStates CourseState 
        { 
            get
            {
                // Completion is checked before enrollment: 1 to 99 gives InProgress, exactly 100
                // gives Completed, and any other value such as 0 or 150 falls through to the
                // IsEnrolled check.
                if (CompletionPercent > 0 && CompletionPercent < 100)
                {
                    return CourseStates.InProgress;
                }
                else if (CompletionPercent == 100)
                {
                    return CourseStates.Completed;
                }
                else if (IsEnrolled)
                {
                    return CourseStates.Enrolled;
                }
                else
                {
                    return CourseStates.NotStarted;
                }
            }
        }
    }
}
