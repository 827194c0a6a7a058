/*
 * Holds one page of portal courses along with its paging numbers. Each course carries descriptive
 * data, pathway links, learning goals and a content outline. Timing flags and a progress state are
 * derived from the stored values.
 */
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Extensions;

namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfGetPortalExternalCourses
{
    public int NumberOfPages { get; set; }
    public List<Course> ExternalCourses { get; set; } = new();
    public bool ArePathwayCourses { get; set; }
    public int NextPage { get; set; }
    public int PreviousPage { get; set; }
    public int TotalCourses { get; set; }

    public static readonly ResponseOfGetPortalExternalCourses Empty = new();
    /// <summary>
    /// NullCourses carries a null list and Empty an empty one, letting callers distinguish the two;
    /// each is one shared instance.
    /// </summary>
    public static readonly ResponseOfGetPortalExternalCourses NullCourses = new() { ExternalCourses = null };

    public class Course
    {
        public int Id { get; init; }
        public string EdxCourseId { get; init; }
        public string CourseName { get; init; }
        public string ShortDescription { get; set; } = string.Empty;
        public string Description
        {
            get => _courseDescription;
            // Each assigned description passes through StripAboutThisCourseSection before it is
            // stored, while ShortDescription is kept as given.
            set => _courseDescription = value.StripAboutThisCourseSection();
        }
        public DateTime? StartDate { get; init; }
        public string StartDateDisplay { get; init; }
        public DateTime? EndDate { get; set; }
        public string Language { get; set; }
        public int Duration { get; set; }
        public string ImagePath { get; init; }
        public string CoursePath { get; set; }
        public int CompletionPercent { get; set; } = 0;
        public bool IsPaid { get; set; } = false;
        /// <summary>
        /// PathwayIds, LearningGoals and ContentOverviews have no initializer and stay null unless
        /// set.
        /// </summary>
        public List<int> PathwayIds { get; set; }
        public bool IsStartingCourse { get; set; } = false;
        public bool HasLaboratories { get; set; } = false;
        public bool HasVisualContent { get; set; } = false;
        public List<LearningGoal> LearningGoals { get; set; }
        public List<ContentOverview> ContentOverviews { get; set; }
        public bool IsEnrolled { get; set; }

        private string _courseDescription = string.Empty;

        /// <summary>
        /// Null if either date is missing; otherwise true only while now is strictly after start
        /// and before end. Example: start a week ago and end in a month gives true, while an end of
        /// yesterday gives false here and true from HasEnded.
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
                // Completion is checked before enrollment: 1 to 99 gives InProgress and 100 gives
                // Completed. Values of 0 or out of range, such as 120, fall to IsEnrolled and give
                // Enrolled or NotStarted.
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

    public class LearningGoal
    {
        public int Id { get; set; }
        public string Title { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    public class ContentOverview
    {
        public int Id { get; set; }
        public string Title { get; set; } = string.Empty;
    }
}
