namespace BrisaRix.Portal.Shared.Request.ExternalCourseController
{
    /// <summary>
    /// Id, title and description of one learning goal of a portal course.
    /// </summary>
    public class RequestOfLearningGoal
    {
        public int Id { get; set; }
        public string Title { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
}
