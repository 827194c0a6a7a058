/*
 * Extends the external course page response with a program uuid, its own course sequence and a
 * count. These are separate from the inherited ExternalCourses list and TotalCourses, and the
 * constructor fills only Uuid and Courses.
 */
namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;
public class ResponseOfGetProgramCourses : ResponseOfGetExternalCourses
{
    public static readonly ResponseOfGetProgramCourses Empty = new ResponseOfGetProgramCourses();
    
    public string Uuid { get; set; }

    public IEnumerable<ResponseOfGetExternalCourses.Course> Courses { get; set; } = new List<Course>();

    public int TotalCount { get; set; }

    public ResponseOfGetProgramCourses()
    {
    }

    public ResponseOfGetProgramCourses(
        string uuid, 
        IEnumerable<ResponseOfGetExternalCourses.Course> courses)
    {
        Uuid = uuid;
        Courses = courses;
    }
}
