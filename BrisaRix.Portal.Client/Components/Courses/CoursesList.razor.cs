/*
 * Fetches every course from the API once during initialization, wraps each in a
 * `CoursesViewModel`, and renders a panel of linked course names with muted descriptions. Until
 * the request completes, the view model sequence is null and the panel renders empty.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Shared.Responses.CoursesController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Courses
{
    public class CoursesList : ComponentBase
    {
        [Inject] private HttpClient HttpClient { get; init; }
        private ResponseOfGetAllCourses _responseOfGetAllCourses = new();
        private IEnumerable<CoursesViewModel> _coursesViewModel;

        protected override async Task OnInitializedAsync()
        {
            // A null JSON body is replaced by a new empty response instead of leaving the field
            // null.
            _responseOfGetAllCourses = await HttpClient.GetFromJsonAsync<ResponseOfGetAllCourses>(
                ApiRouting.CourseControllerRoutes.GetAllCourses()) ?? new ResponseOfGetAllCourses();
            // `Select` is deferred, so the view models are rebuilt each time a render enumerates
            // this sequence.
            _coursesViewModel = _responseOfGetAllCourses.Courses.Select(course => new CoursesViewModel(course));
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "px-3 pt-3 pb-2 rounded primary__grey");
            // Each course links to its tasks page: the view model's Id holds that route. Name and
            // description may carry HTML, as on the course page.
            foreach (var course in _coursesViewModel ?? [])
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "mb-3");
                builder.OpenElement(4, "a");
                builder.AddAttribute(5, "class", "link fw-bold");
                builder.AddAttribute(6, "href", course.Id);
                builder.AddContent(7, new MarkupString(course.Name));
                builder.CloseElement();
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "text-muted");
                builder.AddContent(10, new MarkupString(course.Description));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
