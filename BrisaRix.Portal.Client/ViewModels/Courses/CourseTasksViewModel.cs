/*
 * Turns a course-tasks response into render-ready content: the course name, the description, and
 * each task with its subtasks, wrapped as MarkupString so Blazor outputs their HTML without
 * escaping. Tasks and subtasks are lazy projections over the response, and Empty is a blank
 * instance with no tasks.
 */
using BrisaRix.Portal.Shared.Responses.CoursesController;
using static BrisaRix.Portal.Shared.Responses.CoursesController.ResponseOfGetCourseTasks;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.ViewModels.Courses;

public class CourseTasksViewModel
{
    public static readonly CourseTasksViewModel Empty = new CourseTasksViewModel();
    private readonly MarkupString _courseDescription;

    public IEnumerable<CourseTask> Tasks { get; }

    public MarkupString CourseDescription => _courseDescription;

    public string CourseName { get; }

    private CourseTasksViewModel()
    {
        CourseName = string.Empty;
        _courseDescription = new MarkupString();
        Tasks = new List<CourseTask>();
    }
    
    public CourseTasksViewModel(ResponseOfGetCourseTasks response)
    {
        CourseName = response.Course.Name;
        // A null description becomes an empty MarkupString.
        _courseDescription = new MarkupString(response.Course.Description ?? string.Empty);
        // Select is deferred, so each enumeration of Tasks builds fresh CourseTask objects from
        // the response; callers that need stable instances must materialize it first.
        Tasks = response.Tasks.Select(task =>
            new CourseTask(task.Name, task.HtmlContent, task.OrderNo, task.SubTasks));
    }

    public class CourseTask
    {
        public MarkupString Name { get; }
        public MarkupString HtmlMarkup { get; }
        public int OrderNo { get; }
        public IEnumerable<SubTasksViewModel> SubTasks { get; set; }

        public CourseTask(string name, string htmlContent, int orderNo, IEnumerable<SubTask> subTasks)
        {
            Name = new MarkupString(name);
            OrderNo = orderNo;
            SubTasks = subTasks.Select(subTask => new SubTasksViewModel(subTask));
            // A null body leaves HtmlMarkup as the default MarkupString instead of wrapping null.
            if(htmlContent != null)
                HtmlMarkup = new MarkupString(htmlContent);
        }
    }
}
