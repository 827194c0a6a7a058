/*
 * Shows one job, chosen by the integer Id in the route, using a hand-built render tree instead of
 * markup. On initialization it rebuilds the breadcrumb trail and fetches the job by Id over HTTP.
 * It deserializes the job with Newtonsoft.Json into a view model and appends the job title as the
 * last breadcrumb; on a non-success status it navigates to "/jobs" instead. While the view model
 * is unset the main column shows a loading placeholder, and a side column always shows an
 * in-progress courses board that is given a URL to load from.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.Job;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Jobs;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using BrisaRix.Portal.Client.Enums;
using BrisaRix.Portal.Client.Routing;

namespace BrisaRix.Portal.Client.Pages.Student.Jobs
{
    [Authorize]
    [Layout(typeof(StudentLayout))]
    [Route(ClientRouting.JobDetailsRoute + "/{Id:int}")]
    public class JobDetails : ComponentBase
    {
        [Inject]
        private HttpClient HttpClient { get; init; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; init; } = null!;

        [Inject]
        private IStringLocalizer<JobDetails> Localizer { get; set; } = null!;
        
        [Parameter]
        public int Id { get; set; }

        /// <summary>
        /// This entry is cleared at the start of OnInitializedAsync, before the first await, so the
        /// localized entries replace it.
        /// </summary>
        private readonly List<MenuBreadcrumbViewModel> _menuItems = new()
        {
            new MenuBreadcrumbViewModel("Jobs", null)
        };

        private JobViewModel JobViewModel { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            // Jobs and Matches are added before the fetch, so a render during the await shows a
            // two-item trail; the title makes three once the job loads.
            _menuItems.Clear();
            _menuItems.Add( new(Localizer["Jobs"], null));
            _menuItems.Add( new MenuBreadcrumbViewModel(Localizer["Matches"], "/jobs"));

            var url = LegacyJobsControllerRoutes.GetJobById(Id);

            var response = await HttpClient.GetAsync(url);

            // Navigation is client-side (forceLoad false). Returning here leaves JobViewModel
            // null, so the loading placeholder stays up until the route changes.
            if(!response.IsSuccessStatusCode)
            {
                NavigationManager.NavigateTo("/jobs", false);
                return;
            }

            var content = await response.Content.ReadAsStringAsync();

            var jobListing = JsonConvert.DeserializeObject<ResponseOfGetJobListing.Job>(content);

            JobViewModel = new(jobListing);

            // Added only after a successful load, giving Jobs > Matches > job title.
            _menuItems.Add( new(JobViewModel.Title.ToString(), null));
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so diffing can match frames across
        /// renders; the loading and loaded branches use separate numbers (8–9 and 10–11).
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            builder.OpenComponent<MenuBreadcrumb>(2);
            // ToArray copies the list, so entries added later show up only when this component
            // renders again.
            builder.AddComponentParameter(3, "MenuItems", _menuItems.ToArray());
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-lg-8");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "jobs-details");
            // Null means the fetch has not finished or it failed.
            if (JobViewModel == null)
            {
                builder.OpenComponent<LoadingJobs>(8);
                builder.AddComponentParameter(9, "LoadingType", LoadingTypes.Details);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<JobInfo>(10);
                builder.AddComponentParameter(11, "JobViewModel", JobViewModel);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-lg-4");
            builder.OpenComponent<CoursesCardDataBoard>(14);
            builder.AddComponentParameter(15, "Title", Localizer["In Progress"].Value);
            builder.AddComponentParameter(16, "RemoteDataUrl", ExternalCourseControllerRoutes.GetEnrolledCourses(null));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
