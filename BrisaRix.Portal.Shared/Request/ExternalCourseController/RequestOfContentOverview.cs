/*
 * Content item reference: a numeric id and a title that is empty by default.
 */
namespace BrisaRix.Portal.Shared.Request.ExternalCourseController
{
    public class RequestOfContentOverview
    {
        public int Id { get; set; }
        public string Title { get; set; } = string.Empty;
    }
}
