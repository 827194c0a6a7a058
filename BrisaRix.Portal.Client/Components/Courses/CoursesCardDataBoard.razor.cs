/*
 * Loads a course list once as JSON from RemoteDataUrl. When that parameter is blank, it loads from
 * the course listing route for offset 0 with the current-language filter, and stores the URL it
 * used back into the parameter. Rendering shows the title and a CardDataBoard of at most the first
 * five courses, linking each by its CoursePath. Each card shows either the caller's small-text
 * template or the course's completion percentage with a localized "completed" label.
 */
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Course = BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetExternalCourses.Course;

namespace BrisaRix.Portal.Client.Components.Courses
{
    public class CoursesCardDataBoard : ComponentBase
    {
        private const string CssScope = "b-1vn3kirx9m";

        [Inject] private HttpClient HttpClient { get; set; } = default!;
        [Inject] private IStringLocalizer<CoursesCardDataBoard> Localizer { get; set; } = default!;
        [Parameter] public string? RemoteDataUrl { get; set; }
        [Parameter] public string? Title { get; set; }
        [Parameter] public RenderFragment<Course>? SmallTextTemplate { get; set; }

        private ExternalCourseControllerRoutes _externalCourseRoutes = new();
        /// <summary>
        /// Starts as NullCourses, so renders that happen before the request finishes have a value
        /// to read.
        /// </summary>
        private ResponseOfGetExternalCourses _result = ResponseOfGetExternalCourses.NullCourses;

        protected override async Task OnInitializedAsync()
        {
            if (string.IsNullOrWhiteSpace(RemoteDataUrl))
            {
                // The language filter is set before the route is built from these routes.
                _externalCourseRoutes.FilterByCurrentLanguage();
                RemoteDataUrl = _externalCourseRoutes.GetCourseListingRoute(0);
            }

            // GetFromJsonAsync throws on an unsuccessful status code, so a failed request surfaces
            // from OnInitializedAsync.
            _result = await HttpClient.GetFromJsonAsync<ResponseOfGetExternalCourses>(RemoteDataUrl);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "column__titles px-2 main__text__color");
            builder.AddAttribute(2, CssScope);
            builder.AddContent(3, Title);
            builder.CloseElement();

            // Built per course: a non-null SmallTextTemplate replaces the default percentage and
            // label entirely. The sequence numbers here belong to the fragment's own builder.
            RenderFragment<Course> smallText = course => smallTextBuilder =>
            {
                if (SmallTextTemplate is not null)
                {
                    smallTextBuilder.AddContent(11, SmallTextTemplate(course));
                    return;
                }

                smallTextBuilder.OpenElement(12, "label");
                smallTextBuilder.AddAttribute(13, "class", "mt-1 text-end fw-bold text-danger");
                smallTextBuilder.AddAttribute(14, CssScope);
                smallTextBuilder.AddContent(15, course.CompletionPercent);
                smallTextBuilder.AddContent(16, "%");
                smallTextBuilder.CloseElement();
                smallTextBuilder.OpenElement(18, "label");
                smallTextBuilder.AddAttribute(19, "class", "mt-1 text-end fw-bold");
                smallTextBuilder.AddAttribute(20, CssScope);
                smallTextBuilder.AddContent(21, Localizer["completed"].Value);
                smallTextBuilder.CloseElement();
            };

            builder.OpenComponent<CardDataBoard<Course>>(5);
            // Take(5) caps the board at five cards; a null course list passes null through the
            // conditional access.
            builder.AddComponentParameter(6, "Data", _result.ExternalCourses?.Take(5));
            builder.AddComponentParameter(7, "TitleProvider", new Func<Course, string>(course => course.CourseName));
            builder.AddComponentParameter(8, "HrefProvider", new Func<Course, string>(course => course.CoursePath));
            builder.AddComponentParameter(9, "ViewMoreLink", "/courses");
            builder.AddComponentParameter(10, "SmallTextTemplate", smallText);
            builder.CloseComponent();
        }
    }
}
