/*
 * Builds course API paths; for the task listings, the listing segment comes before the course id.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class CourseControllerRoutes
{
    internal const string Root = "api/courses";

    internal const string Tasks = "tasks";
    
    internal const string TasksAndSubTasks = "taskandsubs";
    
    public static string GetAllCourses() => Root;

    public static string GetCourse(int courseId) => $"{Root}/{courseId}";

    /// <summary>
    /// Course 3 gives "api/courses/tasks/3"; the subtasks variant puts "taskandsubs" in the same
    /// place.
    /// </summary>
    public static string GetTasksByCourseId(int courseId) => $"{Root}/{Tasks}/{courseId}";
   
    public static string GetTasksAndSubTasksByCourseId(int courseId) => $"{Root}/{TasksAndSubTasks}/{courseId}";
}
