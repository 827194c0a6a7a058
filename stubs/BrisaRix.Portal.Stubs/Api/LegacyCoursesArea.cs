// Stand-in for the portal REST API's legacy courses controller: the course list (GET api/courses)
// and one course with its tasks and their subtasks in order (GET api/courses/taskandsubs/{id}),
// read from Data/legacy-courses.json.
using BrisaRix.Portal.Shared.Responses.CoursesController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using CourseTask = BrisaRix.Portal.Shared.Responses.CoursesController.ResponseOfGetCourseTasks.Task;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class LegacyCoursesArea : IApiArea
{
    public sealed record LegacyCourse(int Id, string Name, string? Description, List<CourseTask> Tasks);

    public sealed record LegacyCourses(List<LegacyCourse> Courses);

    public void AddServices(IServiceCollection services) =>
        services.AddSingleton(_ => SeedData.Load<LegacyCourses>("legacy-courses"));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapGet("/" + CourseControllerRoutes.GetAllCourses(), (LegacyCourses data) => Results.Ok(new ResponseOfGetAllCourses
        {
            Courses = data.Courses.Select(Summary),
        })).RequireAuthorization();

        app.MapGet("/api/courses/taskandsubs/{id:int}", (int id, LegacyCourses data) =>
            data.Courses.FirstOrDefault(c => c.Id == id) is { } course
                ? Results.Ok(new ResponseOfGetCourseTasks
                {
                    Course = Summary(course),
                    Tasks = course.Tasks.OrderBy(t => t.OrderNo).Select(t => new CourseTask
                    {
                        Id = t.Id,
                        Name = t.Name,
                        OrderNo = t.OrderNo,
                        HtmlContent = t.HtmlContent,
                        SubTasks = t.SubTasks.OrderBy(s => s.OrderNo),
                    }),
                })
                : Results.NotFound()).RequireAuthorization();
    }

    private static ResponseOfGetAllCourses.Course Summary(LegacyCourse course) =>
        new() { Id = course.Id, Name = course.Name, Description = course.Description ?? string.Empty };
}
