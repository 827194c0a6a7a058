/*
 * Carries a portal course's editable details. The static using brings the response class's nested
 * ContentOverview and LearningGoal types into scope, so the lists below reuse the response's
 * types. LearningGoal here is that nested type, not RequestOfLearningGoal from this namespace.
 */
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPortalExternalCourses;

namespace BrisaRix.Portal.Shared.Request.ExternalCourseController
{
    /// <summary>
    /// The details of a portal course that an administrator edits.
    /// </summary>
    public class RequestOfUpdatePortalCourse
    {
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string ShortDescription { get; set; } = string.Empty;
        public string ImagePath { get; set; } = string.Empty;
        public int Duration { get; set; }
        public bool HasLaboratories { get; set; }
        public bool HasVisualContent { get; set; }
        public bool IsPaid { get; set; }
        public bool IsStartingCourse { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Both lists are nullable, so null and an empty list are distinct values.
        /// </summary>
        public List<ContentOverview>? ContentOverviews { get; set; }
        public List<LearningGoal>? LearningGoals { get; set; }
    }
}
