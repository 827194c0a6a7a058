/*
 * Shows a page of courses fetched through a caller-supplied loader, with a filter slot, an
 * optional banner, loading placeholders, a grid plus a carousel of course cards, an empty-state
 * fallback and an optional pager. Courses load once in OnInitializedAsync when HasFiltering is
 * off, or on every parameter set when it is on. GetExternalCoursesAsync stores the response, maps
 * it to view models and re-renders. When the response marks the courses as a pathway, the full
 * list is kept and pages are sliced locally; otherwise PageChangedAsync writes the skip into
 * QueryFilters and fetches again. BuildRenderTree reads these shared fields on each render.
 */
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;

namespace BrisaRix.Portal.Client.Components.Courses;
public class CourseListing :ComponentBase
{
    /// <summary>
    /// Scoped CSS attribute added to each element this component renders, so the rules in its
    /// isolated stylesheet match those elements.
    /// </summary>
    private const string CssScope = "b-rqmtg2k0ew";

    [Inject] IStringLocalizer<CourseListing> Localizer { get; init; } = default!;
    [Inject] IConfigurationSettingsProvider SettingsProvider { get; init; } = default!;
    [Parameter] public string UserSubject { get; set; } = string.Empty;
    [Parameter] public RenderFragment? LearningFilterFragment { get; set; }
    [Parameter] public RenderFragment? EmptyCourseListRenderFragment { get; set; }
    [Parameter] public RenderFragment? BannerFragment { get; set; }
    /// <summary>
    /// The parent owns this object, but the component writes to it: it stores the skip offset
    /// through AddSkip before each reload.
    /// </summary>
    [Parameter] public PortalCoursesControllerRoutes QueryFilters { get; set; } = new();
    [Parameter] public bool UseCustomPaginator { get; set; } = false;
    [Parameter] public bool HasFiltering { get; set; } = false;
    /// <summary>
    /// Receives a 1-based page number, as passed by GetExternalCoursesAsync; the default returns
    /// ResponseOfGetPortalExternalCourses.Empty.
    /// </summary>
    [Parameter] public Func<int, Task<ResponseOfGetPortalExternalCourses>> LoadCoursesAsync { get; set; } = _ => Task.FromResult(ResponseOfGetPortalExternalCourses.Empty);
    /// <summary>
    /// Page size, and also the number of loading placeholders; 0 is turned into 12 in
    /// OnParametersSetAsync.
    /// </summary>
    [Parameter] public int Quantity { get; set; }

    /// <summary>
    /// Holds the last loader response: its TotalCourses feeds the pager, and its ArePathwayCourses
    /// flag chooses client-side or server-side paging.
    /// </summary>
    ResponseOfGetPortalExternalCourses _responseOfGetPortalExternalCourses = ResponseOfGetPortalExternalCourses.NullCourses;
    IEnumerable<PortalCoursesViewModel> _coursesViewModel = Enumerable.Empty<PortalCoursesViewModel>();
    /// <summary>
    /// The full pathway list is kept here so PageChangedAsync can slice pages from memory without
    /// calling the loader again.
    /// </summary>
    IEnumerable<PortalCoursesViewModel> _pathwayCourses = Enumerable.Empty<PortalCoursesViewModel>();
    private bool ShouldShowDataList => _coursesViewModel?.Any() ?? false;
    /// <summary>
    /// Enumerable.Empty returns one cached instance per type, so this reference check is true only
    /// while GetExternalCoursesAsync has reset the field and the load is pending. A finished load
    /// that found nothing holds a different empty sequence and counts as loaded.
    /// </summary>
    private bool CoursesAreLoading => _coursesViewModel is null || _coursesViewModel == Enumerable.Empty<PortalCoursesViewModel>();

    /// <summary>
    /// Lets a parent force a re-render after its filter changes; InvokeAsync runs StateHasChanged
    /// on the renderer's dispatcher.
    /// </summary>
    public async Task OnFilterApplied()
    {
        await InvokeAsync(StateHasChanged);
    }

    protected override async Task OnParametersSetAsync()
    {
        if (Quantity == 0)
        {
            Quantity = 12;
        }

        // With filtering on, courses reload from the first page on every parameter set, so changed
        // filters trigger a new fetch. Without it, the one load in OnInitializedAsync covers the
        // first render, and the two load paths never both run.
        if (HasFiltering)
        {
            QueryFilters.AddSkip(string.Empty);
            await GetExternalCoursesAsync();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        if (!HasFiltering)
        {
            await GetExternalCoursesAsync();
        }
    }

    private async Task GetExternalCoursesAsync(int pageIndex = 1)
    {
        // Resetting to the cached empty sequence first makes CoursesAreLoading true, so any render
        // during the await shows placeholders.
        _coursesViewModel = Enumerable.Empty<PortalCoursesViewModel>();
        _responseOfGetPortalExternalCourses = await LoadCoursesAsync(pageIndex);
        // A null course list becomes an empty list, which renders the empty state rather than
        // placeholders.
        _coursesViewModel = _responseOfGetPortalExternalCourses.ExternalCourses?.Select(course => new PortalCoursesViewModel(course)) ?? new List<PortalCoursesViewModel>();

        //In this case the PathwayCourses contain all courses, it's from the LoadCoursesAsync
        if (_responseOfGetPortalExternalCourses.ArePathwayCourses)
        {
            _pathwayCourses = _coursesViewModel;
            // Shows only the first page, e.g. courses 1–12 when Quantity is 12.
            _coursesViewModel = GetCourses(skip: 0, Quantity);
        }

        await InvokeAsync(StateHasChanged);
    }

    private async Task PageChangedAsync(PagerEventArgs args)
    {
        //In this case we need to take this by load the view model data again
        if (_responseOfGetPortalExternalCourses.ArePathwayCourses)
        {
            // Slices the stored list with no new request, e.g. Skip 24 and Top 12 give courses
            // 25–36.
            _coursesViewModel = GetCourses(skip: args.Skip, args.Top);
        }

        //In this case we need to call this path again and change the url
        else
        {
            QueryFilters.AddSkip(args.Skip.ToString());
            // The pager's PageIndex is zero-based while the loader takes 1-based page numbers, so
            // index 2 loads page 3.
            await GetExternalCoursesAsync(args.PageIndex + 1);
        }
    }

    /// <summary>
    /// Returns a window of _pathwayCourses. ToList evaluates it once, so enumerating it later while
    /// rendering does not re-run the Select projection behind _pathwayCourses.
    /// </summary>
    private IEnumerable<PortalCoursesViewModel> GetCourses(int skip, int take)
    {
        if (_coursesViewModel is not null)
        {
            return _pathwayCourses
                .Skip(skip)
                .Take(take)
                .ToList();
        }
        return Enumerable.Empty<PortalCoursesViewModel>();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (LearningFilterFragment is not null)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12 card card-body primary__grey mb-3 w-100 border-0");
            builder.AddAttribute(2, CssScope);
            builder.AddContent(3, LearningFilterFragment);
            builder.CloseElement();
        }

        if (BannerFragment is not null)
        {
            builder.AddContent(4, BannerFragment);
        }

        // Placeholders appear while a load is pending, with one LoadingCourses for each unit of
        // Quantity.
        if (CoursesAreLoading)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "courses");
            builder.AddAttribute(7, CssScope);
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row");
            builder.AddAttribute(10, CssScope);
            for (var placeholder = 0; placeholder < Quantity; placeholder++)
            {
                builder.OpenComponent<LoadingCourses>(11);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (ShouldShowDataList)
        {
            // The same courses are emitted twice, as a grid of cards and inside a CarouselCard.
            // The grid cards link through ClientRouting.CourseById, while the carousel cards open
            // a new page and show an overview.
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "courses");
            builder.AddAttribute(14, CssScope);
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row");
            builder.AddAttribute(17, CssScope);
            foreach (var course in _coursesViewModel)
            {
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "col-lg-4 mb-4 col-md-6 col-sm-12");
                builder.AddAttribute(20, CssScope);
                builder.OpenComponent<CourseCard>(21);
                builder.AddComponentParameter(22, "UserSubject", UserSubject);
                builder.AddComponentParameter(23, "Course", course);
                builder.AddComponentParameter(24, "CourseUrlProvider", new Func<PortalCoursesViewModel, string>(courseModel => ClientRouting.CourseById(courseModel.EdxCourseId)));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "carousel");
            builder.AddAttribute(28, CssScope);
            // Declared outside the fragment and incremented inside it, so the card produced while
            // index is 0 gets the active class.
            var index = 0;
            // This runs when CarouselCard renders it, not at this point.
            RenderFragment carouselItems = carouselBuilder =>
            {
                foreach (var course in _coursesViewModel)
                {
                    carouselBuilder.OpenElement(32, "div");
                    carouselBuilder.AddAttribute(33, "class", "carousel-item " + (index == 0 ? "active" : ""));
                    carouselBuilder.AddAttribute(34, CssScope);
                    carouselBuilder.OpenElement(35, "div");
                    carouselBuilder.AddAttribute(36, "class", "row");
                    carouselBuilder.AddAttribute(37, CssScope);
                    carouselBuilder.OpenElement(38, "div");
                    carouselBuilder.AddAttribute(39, "class", "col-lg-4 mb-4 col-12 col-sm-6");
                    carouselBuilder.AddAttribute(40, CssScope);
                    carouselBuilder.OpenComponent<CourseCard>(41);
                    carouselBuilder.AddComponentParameter(42, "UserSubject", UserSubject);
                    carouselBuilder.AddComponentParameter(43, "Course", course);
                    carouselBuilder.AddComponentParameter(44, "OpenNewPage", true);
                    carouselBuilder.AddComponentParameter(45, "ShowOverview", true);
                    carouselBuilder.CloseComponent();
                    carouselBuilder.CloseElement();
                    carouselBuilder.CloseElement();
                    carouselBuilder.CloseElement();
                    index++;
                }
            };
            builder.OpenComponent<CarouselCard>(29);
            builder.AddComponentParameter(30, "IsCourses", true);
            builder.AddComponentParameter(31, "CarouselCardRenderFragment", carouselItems);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else if (EmptyCourseListRenderFragment is null)
        {
            // The default empty state, with a localized message and a link to /courses, is used
            // only when the caller supplies no fragment of its own.
            builder.OpenComponent<NoItems>(46);
            builder.AddComponentParameter(47, "Message", Localizer["No courses available"].Value);
            builder.AddComponentParameter(48, "Url", "/courses");
            builder.CloseComponent();
        }
        else
        {
            builder.AddContent(49, EmptyCourseListRenderFragment);
        }

        // The wrapper div is always emitted; the pager inside it appears only with
        // UseCustomPaginator.
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, CssScope);
        if (UseCustomPaginator)
        {
            builder.OpenComponent<RadzenPager>(52);
            builder.AddComponentParameter(53, "class", "primary__grey");
            builder.AddComponentParameter(54, "Count", _responseOfGetPortalExternalCourses.TotalCourses);
            builder.AddComponentParameter(55, "PageSize", Quantity);
            builder.AddComponentParameter(56, "PageNumbersCount", 5);
            // Page changes go to PageChangedAsync, which either pages locally or fetches again,
            // depending on the last response.
            builder.AddComponentParameter(57, "PageChanged", EventCallback.Factory.Create<PagerEventArgs>(this, PageChangedAsync));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
