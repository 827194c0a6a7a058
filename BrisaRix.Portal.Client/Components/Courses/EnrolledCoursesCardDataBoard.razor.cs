/*
 * Loads at most five enrolled courses once during initialization and shows them in a generic card
 * board under an "Enrolled Courses" heading. Each card shows the course name, its path as the link
 * and its organization, and the board links on to "/courses".
 */
using System.Net.Http.Json;
using BrisaRix.Common.Components;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Courses
{
    public class EnrolledCoursesCardDataBoard : ComponentBase
    {
        /// <summary>
        /// Starts as the `NullCourses` placeholder so the first render, which happens before the
        /// request finishes, has a response to bind.
        /// </summary>
        private ResponseOfGetExternalCourses _result = ResponseOfGetExternalCourses.NullCourses;
        [Inject] public HttpClient HttpClient { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The `maxElementCount` argument caps the request at five courses, matching the small
            // board.
            var url = ApiRouting.ExternalCourseControllerRoutes.GetEnrolledCourses(maxElementCount: 5);
            var result = await HttpClient.GetFromJsonAsync<ResponseOfGetExternalCourses>(url);
            _result = result!;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Static heading; its inline scope attribute ties it to this component's isolated CSS.
            builder.AddMarkupContent(0, "<p class=\"column__titles px-2 main__text__color\" b-2yfkx265wv>Enrolled Courses</p>\n");
            builder.OpenComponent<CardDataBoard<ResponseOfGetExternalCourses.Course>>(1);
            builder.AddComponentParameter(2, "Data", _result.ExternalCourses);
            builder.AddComponentParameter(3, "TitleProvider", new Func<ResponseOfGetExternalCourses.Course, string>(course => course.CourseName));
            builder.AddComponentParameter(4, "HrefProvider", new Func<ResponseOfGetExternalCourses.Course, string>(course => course.CoursePath));
            builder.AddComponentParameter(5, "ViewMoreLink", "/courses");
            // Per-card subtitle: a red "Created" label followed by the course's organization as
            // plain text.
            builder.AddComponentParameter(6, "SmallTextTemplate", (RenderFragment<ResponseOfGetExternalCourses.Course>)(course => itemBuilder =>
            {
                itemBuilder.AddMarkupContent(7, "<span class=\"text-danger\" b-2yfkx265wv>Created</span> by ");
                itemBuilder.AddContent(8, course.Organization);
            }));
            builder.CloseComponent();
        }
    }
}
