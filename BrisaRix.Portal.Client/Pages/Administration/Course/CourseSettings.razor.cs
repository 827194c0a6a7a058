/*
 * Renders an administration page that lists portal courses as cards and shows three buttons that
 * each post an empty JSON object to a course-controller route. On initialization it sets the
 * breadcrumb, fetches the courses once through LoadCoursesAsync and wraps each one in a view
 * model. Until that fetch completes, the render shows loading placeholders; afterwards it shows
 * either the card grid or a no-courses message. Clicking a card hands that card's view model to
 * the dialog box, whose reference is captured during rendering. The loading state is signalled
 * only by the view-model field still holding the shared empty sequence instance.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.ComponentDialogBox;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Pages.Administration.Course
{
    /// <summary>
    /// Access requires the Configurator role. The page renders inside StudentLayout at the route
    /// below.
    /// </summary>
    [Authorize(Roles = $"Configurator")]
    [Authorize]
    [Layout(typeof(StudentLayout))]
    [Route("/configuration/course-settings")]
    public class CourseSettings : ComponentBase
    {
        #region Component References

    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it stays null until the first
    /// render has run.
    /// </summary>
    public CourseSettingsDialogBox? _courseSettingsDialogBox;

    #endregion

    #region Dependency Injected Services

    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = default!;
    [Inject]
    private IStringLocalizer<CourseSettings> Localizer { get; set; } = default!;

    #endregion

    #region Private Properties

    /// <summary>
    /// Holds NullCourses only until the first load; LoadCoursesAsync never returns null, so
    /// afterwards it holds a response or Empty.
    /// </summary>
    private ResponseOfGetPortalExternalCourses _responseOfGetExternalCourses = ResponseOfGetPortalExternalCourses.NullCourses;

    /// <summary>
    /// Starting as the shared Enumerable.Empty instance makes CoursesAreLoading true by reference
    /// comparison, so the first render shows placeholders.
    /// </summary>
    private IEnumerable<PortalCoursesViewModel>? _portalCoursesViewModel = Enumerable.Empty<PortalCoursesViewModel>();

    [Inject]
    private HttpClient HttpClient { get; init; } = default!;

    /// <summary>
    /// Supplies the URLs for the GET that loads courses and for the three POST actions.
    /// </summary>
    internal PortalCoursesControllerRoutes PortalCoursesControllerRoutes { get; set; } = new PortalCoursesControllerRoutes();

    /// <summary>
    /// Gets a value indicating whether data list should be show.
    /// </summary>
    private bool ShouldShowDataList => _portalCoursesViewModel?.Any() ?? false;

    /// <summary>
    /// Gets a value indicating whether the courses are still loading.
    /// </summary>
    private bool CoursesAreLoading => _portalCoursesViewModel is null || _portalCoursesViewModel == Enumerable.Empty<PortalCoursesViewModel>();

    #endregion

    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.PageName = Localizer["Course Settings"];
        BreadcrumbService.PageUrl = ClientRouting.CourseConfigurationsRoute;

        // Resets to the shared empty instance so that any render during the awaited fetch shows
        // the placeholders.
        _portalCoursesViewModel = Enumerable.Empty<PortalCoursesViewModel>();

        // The first incomplete await lets Blazor render the loading state before the data arrives.
        _responseOfGetExternalCourses = await LoadCoursesAsync(1);

        // The view models are materialized into a new list, so the loaded value is never the
        // shared empty instance that marks the loading state.
        _portalCoursesViewModel = (_responseOfGetExternalCourses
            .ExternalCourses?.Select(course => new PortalCoursesViewModel(course))
            ?? Enumerable.Empty<PortalCoursesViewModel>()).ToList();
    }


    private async Task MapCourses()
    {
        // An empty anonymous object serializes to {}, so the request body carries no fields.
        var edxCourses = new { };

        // The response is not read. The following StateHasChanged re-renders the existing list
        // without refetching courses.
        await HttpClient.PostAsJsonAsync(PortalCoursesControllerRoutes.PostEdxCoursesToPortal(), edxCourses);

        StateHasChanged();
    }

    private async Task MapPathways()
    {
        var edxPathways = new { };

        // Same pattern as MapCourses, sent to the pathway-mapping route.
        await HttpClient.PostAsJsonAsync(PortalCoursesControllerRoutes.PostEdxPathwaysToPortal(), edxPathways);

        StateHasChanged();
    }

    private async Task LinkPathways()
    {
        var pathways = new { };

        // Same pattern again, sent to the route that links courses to pathways.
        await HttpClient.PostAsJsonAsync(PortalCoursesControllerRoutes.PostLinkCoursesToPathways(), pathways);

        StateHasChanged();
    }

    /// <summary>
    /// Loads the Courses asynchronously from the API.
    /// </summary>
    /// <param name="pageIndex">The current page index.</param>
    /// <returns>A response containing the external Portal courses.</returns>
    public async Task<ResponseOfGetPortalExternalCourses> LoadCoursesAsync(int pageIndex)
    {
        try
        {
            // A JSON null body gives null, which falls back to Empty. Network errors, non-success
            // status codes and bad JSON throw and are caught below, so callers get neither null
            // nor an exception.
            return await HttpClient
                .GetFromJsonAsync<ResponseOfGetPortalExternalCourses>(
                    PortalCoursesControllerRoutes.GetPortalCourses()
                )
                ?? ResponseOfGetPortalExternalCourses.Empty;
        }
        catch (Exception)
        {
            return ResponseOfGetPortalExternalCourses.Empty;
        }
    }


    /// <summary>
    /// Each card's onclick passes that card's own view model here.
    /// </summary>
    private async Task OpenPortalCourseModal(string EdxCourseId, PortalCoursesViewModel portalCoursesViewModel)
    {
        // The ! relies on the dialog having been captured; the cards and the dialog come from the
        // same render, so a clicked card implies a captured reference.
        await _courseSettingsDialogBox!.ShowCourseDialog(portalCoursesViewModel);
        Console.WriteLine("This course id is: " + EdxCourseId);
    }

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can diff frames. Elements
    /// emitted inside loops therefore reuse the same numbers on every iteration.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container portal-container");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row mb-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-4");
        builder.OpenElement(8, "button");
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MapCourses));
        builder.AddAttribute(10, "class", "btn galrizo-btn-outline-red mx-1");
        builder.AddContent(11, "Map Courses");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-4");
        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MapPathways));
        builder.AddAttribute(16, "class", "btn galrizo-btn-outline-red mx-1");
        builder.AddContent(17, "Map Pathways");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "col-4");
        builder.OpenElement(20, "button");
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LinkPathways));
        builder.AddAttribute(22, "class", "btn galrizo-btn-outline-red mx-1");
        builder.AddContent(23, "Link Pathways");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // The three branches are loading, courses present, and loaded but empty. For example, a
        // failed fetch yields a new empty List rather than the shared instance, so
        // CoursesAreLoading and ShouldShowDataList are both false and NoItems is shown.
        if (CoursesAreLoading)
        {
            // Three identical placeholders share sequence 24, which the loop makes necessary.
            for (var placeholder = 0; placeholder < 3; placeholder++)
            {
                builder.OpenComponent<LoadingCourses>(24);
                builder.CloseComponent();
            }
        }
        else if (ShouldShowDataList)
        {
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "courses");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "row");

            // The ! is sound here because ShouldShowDataList is true only when the sequence is
            // non-null and non-empty.
            foreach (var course in _portalCoursesViewModel!)
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "col-lg-3 mb-4 col-md-4 col-sm-6");
                builder.OpenElement(31, "a");
                // A foreach variable is fresh on each iteration, so each lambda opens the course
                // of its own card.
                builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPortalCourseModal(course.EdxCourseId, course)));
                builder.OpenComponent<Card>(33);
                builder.AddComponentParameter(34, "ImageAlt", course.Name);
                builder.AddComponentParameter(35, "ImageSrc", course.Image);
                builder.AddComponentParameter(36, "Classes", "h-100 w-100 d-flex flex-column primary__grey");
                // The body fragment is built per course and rendered by Card in its own builder
                // scope.
                builder.AddComponentParameter(37, "Body", RenderCourseCardBody(course));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<NoItems>(38);
            builder.AddComponentParameter(39, "Message", (string)Localizer["No courses available"]);
            builder.AddComponentParameter(40, "Url", "/courses");
            builder.CloseComponent();
        }

        // The dialog is emitted after all three branches, so its reference is captured whichever
        // state is shown.
        builder.OpenComponent<CourseSettingsDialogBox>(41);
        builder.AddComponentReferenceCapture(42, reference => _courseSettingsDialogBox = (CourseSettingsDialogBox)reference);
        builder.CloseComponent();

        // Closes the div opened at sequence 2 and then the outer container div.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Sequence numbers restart at 0 because this fragment runs in its own builder frame, separate
    /// from BuildRenderTree.
    /// </summary>
    private RenderFragment RenderCourseCardBody(PortalCoursesViewModel course) => builder =>
    {
        // Paid courses are labelled Paid and all others Free. The two branches use distinct
        // sequence numbers so the diff can tell them apart.
        if (course.IsPaid)
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "text-danger fw-bold text-start mt-1 ms-3 w-100");
            builder.AddMarkupContent(2, "<i class=\"fas fa-star\"></i> ");
            builder.AddContent(3, (string)Localizer["Paid"]);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "class", "text-success fw-bold text-start mt-1 ms-3 w-100");
            builder.AddMarkupContent(6, "<i class=\"fas fa-piggy-bank\"></i> ");
            builder.AddContent(7, (string)Localizer["Free"]);
            builder.CloseElement();
        }

        // The nested wrappers exist only to place the course name in the card body with the
        // dotted-inline styling.
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "card-body p-0 m-0 w-100 border-0 d-flex flex-column");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "w-100 px-3 pb-3 mt-1 d-flex flex-column justify-content-between");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "mb-1");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "w-100 dotted-inline");
        builder.OpenElement(16, "p");
        builder.AddAttribute(17, "class", "main__text__color fw-bold mb-1");
        builder.AddContent(18, course.Name);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    };
    }
}
