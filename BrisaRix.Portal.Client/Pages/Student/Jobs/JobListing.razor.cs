/*
 * Paged page of job matches for a student, built as a hand-written render tree. OnInitialized only
 * sets the breadcrumb, and the job list starts null, so loading placeholders show until a callback
 * loads data. The filter component's OnFilterApplied reloads with page 0, and the Radzen pager's
 * PageChanged reloads the page it reports. Both paths go through GetJobListingAsync, which clears
 * the list, fetches one page and falls back to an empty result on an exception or a null body. The
 * same LegacyJobsControllerRoutes instance is given to the filters as QueryFilters and is also
 * used to build the request URL.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Components.Job;
using BrisaRix.Portal.Client.Enums;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Jobs;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;
using Radzen;
using Radzen.Blazor;

namespace BrisaRix.Portal.Client.Pages.Student.Jobs;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route(ClientRouting.JobsRoute)]
public class JobListing : ComponentBase
{
    [Inject]
    private HttpClient HttpClient { get; init; } = null!;

    [Inject]
    private IStringLocalizer<JobListing> Localizer { get; set; } = null!;

    private readonly List<MenuBreadcrumbViewModel> _menuItems = new();

    /// <summary>
    /// Used as both the default fetch size and the pager's PageSize, so changing it changes both.
    /// </summary>
    public const int PageSize = 4;

    /// <summary>
    /// The pager derives its page count from this: with Count 10 and PageSize 4 it shows 3 pages.
    /// </summary>
    private int Count { get; set; }

    /// <summary>
    /// Three states drive rendering: null shows loading, empty shows NoItems, and non-empty shows
    /// the job cards.
    /// </summary>
    private IEnumerable<JobViewModel> JobsViewModel { get; set; } = null!;
    protected override void OnInitialized()
    {
        _menuItems.Clear();
        _menuItems.Add(new(Localizer["Jobs"], null));
    }

    private async Task GetJobListingAsync(int pageNumber = 0, int pageSize = PageSize)
    {
        // Resetting to null first makes any render during the await show the loading placeholders.
        JobsViewModel = null!;

        // Starting from Empty lets the failure path still produce a sequence and a Count, taken
        // from Empty.
        ResponseOfGetJobListing result = ResponseOfGetJobListing.Empty;
        try
        {
            var url = JobRoutes.GetJobListingRoute(pageNumber, pageSize);
            result = await HttpClient.GetFromJsonAsync<ResponseOfGetJobListing>(url) ?? ResponseOfGetJobListing.Empty;
        }
        catch (Exception e)
        {
            // The error is only logged, so the user sees the NoItems message rather than an error.
            Console.WriteLine(e.Message);
        }

        // Select is deferred, so each render enumerates it twice (Any and foreach) and builds new
        // JobViewModel instances each time.
        JobsViewModel = result.JobListing.Select(job => new JobViewModel(job));
        // Count is the total of jobs that pass the filters, so the pager shows every page.
        Count = result.TotalJobsCount;
    }

    /// <summary>
    /// PageIndex is zero-based, so pager index 2 requests pageNumber 3; Top carries the pager's
    /// page size.
    /// </summary>
    private async Task PageChangedAsync(PagerEventArgs args)
    {
        await GetJobListingAsync(args.PageIndex + 1, args.Top);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MenuBreadcrumb>(0);
        builder.AddComponentParameter(1, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-lg-8 p-0");

        builder.OpenComponent<MainContainer>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenComponent<JobFilters>(8);
            childBuilder.AddComponentParameter(9, "QueryFilters", JobRoutes);
            // The filter argument is ignored and the load restarts at page 0 with PageSize;
            // EventCallback re-renders this page once the task completes.
            childBuilder.AddComponentParameter(10, "OnFilterApplied", EventCallback.Factory.Create(this, (object _) => GetJobListingAsync(0, PageSize)));
            childBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        if (JobsViewModel == null)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row row-cols-1 row-cols-sm-2 row-cols-md-3 row-cols-lg-3 row-cols-xl-4");
            builder.OpenComponent<LoadingJobs>(13);
            builder.AddComponentParameter(14, "LoadingType", LoadingTypes.Jobs);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else if (JobsViewModel.Any())
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row row-cols-1 row-cols-sm-2 row-cols-md-3 row-cols-lg-3 row-cols-xl-4");
            foreach (var job in JobsViewModel)
            {
                builder.OpenComponent<JobsCard>(17);
                builder.AddComponentParameter(18, "Job", job);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<NoItems>(19);
            builder.AddComponentParameter(20, "Message", Localizer["Oops, looks like you haven't added any skills to your student profile, go to your profile and add some skills to start getting job suggestions! just click on Discover more!"].Value);
            builder.AddComponentParameter(21, "Url", "/profile");
            builder.CloseComponent();
        }

        builder.OpenElement(22, "div");
        // Placed outside the state branches, so the pager renders while loading, with results and
        // with none; PageNumbersCount 5 caps the visible page buttons.
        builder.OpenComponent<RadzenPager>(23);
        builder.AddComponentParameter(24, "class", "primary__grey");
        builder.AddComponentParameter(25, "Count", Count);
        builder.AddComponentParameter(26, "PageSize", PageSize);
        builder.AddComponentParameter(27, "PageNumbersCount", 5);
        builder.AddComponentParameter(28, "PageChanged", EventCallback.Factory.Create<PagerEventArgs>(this, PageChangedAsync));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// One instance is shared by the filters and the URL builder in GetJobListingAsync.
    /// </summary>
    private LegacyJobsControllerRoutes JobRoutes { get; set; } = new();
}
