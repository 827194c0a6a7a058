/*
 * Builds the student events list from the live course ids in configuration. Each distinct id is
 * fetched in turn, awaiting one request before the next, through the client returned by
 * GetHttpClient. Each non-null response becomes an EventCourseModel. Courses without a start date
 * are then dropped, and the rest are ordered with upcoming events first and past ones after, each
 * group by ascending date.
 */
using BrisaRix.Portal.Client.Components.Events;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Extensions;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Pages.Student.Events
{
    [Layout(typeof(Shared.Layouts.StudentLayout))]
    public partial class Events : ComponentBase
    {
        [Inject] private IHttpClientFactory HttpClientFactory { get; init; } = default!;
        [Inject] private IConfigurationSettingsProvider ConfigurationSettings { get; init; } = default!;
        [Inject] private IStringLocalizer<Events> Localizer { get; init; } = default!;
        [Inject] private IUserAuthHelper UserAuthHelper { get; init; } = default!;
        [Inject] private HttpClient HttpClient { get; init; } = default!;
        [Inject] IBreadcrumbService BreadcrumbService { get; set; } = default!;
        private const string DefaultImage = "/img/program-default-image.png";
        private readonly List<MenuBreadcrumbViewModel> _menuItems = new List<MenuBreadcrumbViewModel>();
        private List<EventCourseModel> _eventCourses = [];

        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.PageName = Localizer["Events"];
            BreadcrumbService.PageUrl = "/events";
            var fetchedCourses = new List<EventCourseModel>();

            // ToHashSet removes repeated ids, so a course listed twice in configuration is fetched
            // and shown once.
            foreach (var courseId in ConfigurationSettings.LiveCoursesIds.ToHashSet())
            {
                var singleLiveCourse = await HttpClient.GetHttpClient(UserAuthHelper, HttpClientFactory)
                .GetFromJsonAsync<ResponseOfGetSingleLiveCourse>(ApiRouting.ExternalCourseControllerRoutes.GetLiveCourse(courseId));
                // Only a null body is skipped; an exception from the request is not caught in this
                // method.
                if (singleLiveCourse != null)
                {
                    fetchedCourses.Add(new EventCourseModel
                    {
                        Id = singleLiveCourse.Id,
                        Name = singleLiveCourse.Name ?? string.Empty,
                        Image = singleLiveCourse.ImagePath,
                        Link = singleLiveCourse.CoursePath,
                        StartDate = singleLiveCourse.StartDate
                    });
                }
            }

            // Local time is the cutoff between upcoming and past events.
            var currentDate = DateTime.Now;

            // Clearing first means a second run of this method replaces the list instead of
            // appending duplicates.
            _eventCourses.Clear();

            // Filtrar y ordenar en un solo LINQ
            _eventCourses.AddRange(
                fetchedCourses
                    .Where(c => c.StartDate.HasValue) // Solo eventos con fecha
                    .OrderBy(c => c.StartDate < currentDate) // Prioriza eventos futuros (false primero)
                    .ThenBy(c => c.StartDate)); // Ordena por fecha ascendente

            StateHasChanged();
        }

        /// <summary>
        /// When built here, Description stays empty and MonthAndYear stays null; StartDate can only
        /// be set at construction.
        /// </summary>
        public class EventCourseModel
        {
            public string? Id { get; set; }
            public required string Name { get; set; }
            public string Description { get; set; } = string.Empty;
            public string? Image { get; set; }
            public string? MonthAndYear { get; set; }
            public string? Link { get; set; }
            public DateTime? StartDate { get; init; }
        }
    }
}
