/*
 * Shows users in the Company role a paged list of their company's jobs, fetched over HTTP and
 * drawn by hand in BuildRenderTree. OnInitialized fills the breadcrumb, and OnInitializedAsync
 * loads page one through GetJobsAsync. GetJobsAsync clears ViewModel and _loadFailed before each
 * request, so renders during the wait show skeleton cards. The pager's PageChanged callback calls
 * GetJobsAsync again with the chosen page. The render shows an error, skeletons, job cards or an
 * empty-list message, and then the pager, which sizes itself from Count.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Job.CompanyJobs;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Jobs.CompanyJobs;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Pages.Company.Jobs;

[Authorize(Roles = "Company")]
[Layout(typeof(CompanyLayout))]
[Route("/job-posts")]
public class JobPosts : ComponentBase
{
    /// <summary>
    /// Clear in OnInitialized keeps this at a single breadcrumb entry even if OnInitialized runs
    /// again on the same instance.
    /// </summary>
    List<MenuBreadcrumbViewModel> _menuItems = new List<MenuBreadcrumbViewModel>();
    /// <summary>
    /// The default request size, the number of skeleton cards and the pager's PageSize all use this
    /// value, so they stay in step.
    /// </summary>
    private const int PageSize = 8;
    private JobsControllerRoutes _routes = new();

    private const string JobsGridCss = "row row-cols-sm-2 row-cols-md-3 row-cols-lg-4 row-cols-xl-5 row-cols-xxl-5";

    /// <summary>
    /// Each tuple draws one placeholder line of a skeleton card as width, height and spacing
    /// classes, giving six lines per card.
    /// </summary>
    private static readonly (string Width, string Height, string Classes)[] SkeletonLines =
    {
        ("75%", "1.5em", "mb-4"),
        ("75%", "1em", "mb-2"),
        ("30%", "1em", "mb-2"),
        ("75%", "1em", "mb-2"),
        ("20%", "1em", "mb-2"),
        ("50%", "1em", "mb-2"),
    };

    /// <summary>
    /// These are the widths of the two placeholder buttons at the foot of each skeleton card; both
    /// are drawn 2em high.
    /// </summary>
    private static readonly string[] SkeletonButtonWidths = { "4.3em", "6.3em" };

    [Inject]
    private HttpClient HttpClient { get; init; }

    [Inject]
    private IStringLocalizer<JobPosts> Localizer { get; init; }

    [Inject]
    private NavigationManager NavManager {  get; init; }

    /// <summary>
    /// Null means a request is in flight. The value is a deferred Select, so each render enumerates
    /// it again and builds new CompanyJobViewModel objects.
    /// </summary>
    public IEnumerable<CompanyJobViewModel> ViewModel { get; set; } = null;

    /// <summary>
    /// This is the total job count reported by the server, which the pager uses to work out its
    /// pages; it keeps its last value when a request fails.
    /// </summary>
    private int Count { get; set; }

    private bool _loadFailed;

    protected override void OnInitialized()
    {
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Jobs"]));
    }

    protected override async Task OnInitializedAsync() => await GetJobsAsync();

    private async Task GetJobsAsync(int pageNumber = 1, int pageSize = PageSize)
    {
        try
        {
            // Clearing both flags before the await means a page change first renders skeletons
            // rather than stale cards or an old error.
            ViewModel = null;
            _loadFailed = false;
            var response = ResponseOfGetJobs.Empty;

            // A null body becomes ResponseOfGetJobs.Empty so the Select and Count below still
            // work. A non-success status throws inside GetFromJsonAsync and lands in the catch.
            response = await HttpClient.GetFromJsonAsync<ResponseOfGetJobs>(_routes.GetCompanyJobs(pageNumber, pageSize)) ?? ResponseOfGetJobs.Empty;
            ViewModel = response.JobListing.Select(job => new CompanyJobViewModel(job));
            Count = response.Count;
        }
        catch (Exception ex)
        {
            // ViewModel stays null here, but _loadFailed takes priority in the render, so the
            // error message shows instead of endless skeletons.
            Console.WriteLine(ex.Message);
            _loadFailed = true;
        }
    }

    private async Task PageChangedAsync(PagerEventArgs args)
    {
        // The pager's PageIndex counts from zero while the API counts from one. Choosing the third
        // page gives PageIndex 2, so page 3 is requested with Top as the size.
        await GetJobsAsync(args.PageIndex + 1, args.Top);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MenuBreadcrumb>(0);
        builder.AddComponentParameter(1, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "primary__grey p-4 jobs_list_container");

        builder.OpenElement(4, "button");
        builder.AddAttribute(5, "class", "btn galrizo-btn-outline-red text-white mb-1");
        // The button sends the user to the job editor route.
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => NavManager.NavigateTo(ClientRouting.ManageJob)));
        builder.AddMarkupContent(7, "<i class=\"fas fa-plus\"></i> ");
        builder.AddContent(8, Localizer["New Job"].Value);
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "row");

        // A failed request shows an error message, null means loading, an empty sequence means the
        // company has no jobs, and anything else is rendered as cards.
        if (_loadFailed)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "text-white p-3");
            builder.AddContent(30, Localizer["The jobs could not be loaded. Please try again."].Value);
            builder.CloseElement();
        }
        else if (ViewModel == null)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", JobsGridCss);
            // With PageSize 8 this draws eight placeholder cards, matching a full page.
            for (int i = 0; i < PageSize; i++)
            {
                // The region gives each card its own sequence-number scope, so the fixed numbers
                // inside BuildSkeletonCard can repeat on every pass of the loop.
                builder.OpenRegion(13);
                BuildSkeletonCard(builder);
                builder.CloseRegion();
            }
            builder.CloseElement();
        }
        else if (ViewModel.Any())
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", JobsGridCss);
            foreach (var job in ViewModel)
            {
                builder.OpenComponent<JobDetails>(16);
                builder.AddComponentParameter(17, "Job", job);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<NoItems>(18);
            builder.AddComponentParameter(19, "Message", Localizer["You have no jobs created. Click New Job button to create a new job."].Value);
            // The empty state links to /home, not to the new-job route.
            builder.AddComponentParameter(20, "Url", "/home");
            builder.CloseComponent();
        }

        builder.CloseElement();

        builder.OpenElement(21, "div");
        // The pager renders in every state, including loading and error, with the last known
        // Count.
        builder.OpenComponent<RadzenPager>(22);
        builder.AddComponentParameter(23, "class", "primary__grey");
        builder.AddComponentParameter(24, "Count", Count);
        builder.AddComponentParameter(25, "PageSize", PageSize);
        builder.AddComponentParameter(26, "PageNumbersCount", 5);
        builder.AddComponentParameter(27, "PageChanged", EventCallback.Factory.Create<PagerEventArgs>(this, PageChangedAsync));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Sequence numbers restart at 0 here because each caller wraps the call in its own region.
    /// </summary>
    private static void BuildSkeletonCard(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column justify-content-between primary__grey p-3 m-2 job_skeleton_card");

        foreach (var line in SkeletonLines)
        {
            // Each placeholder line gets its own region, because AddSkeletonFigure reuses sequence
            // numbers 0 to 3 on every call.
            builder.OpenRegion(2);
            AddSkeletonFigure(builder, line.Width, line.Height, line.Classes);
            builder.CloseRegion();
        }

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex justify-content-end w-100 mt-4 skeleton_buttons");
        foreach (var width in SkeletonButtonWidths)
        {
            builder.OpenRegion(5);
            AddSkeletonFigure(builder, width, "2em", "my-2 d-flex flex-column");
            builder.CloseRegion();
        }
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Adds one SkeletonFigure component with the given CSS width, height and extra classes.
    /// Callers must wrap it in a region, since its sequence numbers are fixed.
    /// </summary>
    private static void AddSkeletonFigure(RenderTreeBuilder builder, string width, string height, string classes)
    {
        builder.OpenComponent<SkeletonFigure>(0);
        builder.AddComponentParameter(1, "WidthCss", width);
        builder.AddComponentParameter(2, "HeightCss", height);
        builder.AddComponentParameter(3, "AdditionalClasses", classes);
        builder.CloseComponent();
    }
}
