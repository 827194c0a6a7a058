/*
 * Base class for authorized program pages. On initialization it fetches the single program by
 * ProgramUuid, adds its title to the breadcrumb trail, and then fetches one page of the program's
 * courses. BuildRenderTree wraps everything in an AuthorizeView. The authorized layout shows the
 * breadcrumb, a banner image or skeleton, an overview inside a MainContainer, an in-progress
 * courses board, and a link to the program's URL. Until the fetched response replaces the shared
 * Empty instance, the overview shows skeleton lines, and a banner that fails to load is swapped
 * for the placeholder image.
 */
using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.WebUtilities;
using System.Net.Http.Json;
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetSingleProgram;
using ExternalCourseControllerRoutes = BrisaRix.Portal.Shared.Routing.ApiRouting.ExternalCourseControllerRoutes;

namespace BrisaRix.Portal.Client.Components.Programs
{
    /// <summary>
    /// The attribute applies when a derived page is routed through authorization-aware routing. The
    /// AuthorizeView built below also changes the markup for signed-out users.
    /// </summary>
    [Authorize]
    public abstract class ProgramPageBase : ComponentBase
    {
        private const string CssScope = "b-hpyy50im2u";

        protected const string ProgramPlaceholderImage = "/img/program-default-image.png";

        [Inject] private HttpClient HttpClient { get; init; }
        [Parameter] public string ProgramUuid { get; set; }
        /// <summary>
        /// Page of courses loaded during initialization. Other pages come through
        /// LoadProgramCoursesAsync.
        /// </summary>
        [Parameter] public int _pageIndex { get; set; }
        /// <summary>
        /// Starts as the shared Empty instance. BuildOverview compares against that exact instance
        /// by reference to tell whether the real response has arrived.
        /// </summary>
        protected ResponseOfGetSingleProgram SingleProgramResponse { get; private set; } = ResponseOfGetSingleProgram.Empty;
        protected ResponseOfGetProgramCourses ProgramCourses { get; private set; } = ResponseOfGetProgramCourses.Empty;
        private ExternalCourseControllerRoutes _externalCourseRoutes  = new ExternalCourseControllerRoutes();
        
        
        /// <summary>
        /// Derived pages may override this trail. OnInitializedAsync calls Add on whichever list is
        /// in use, so it must be a list that accepts additions.
        /// </summary>
        protected virtual List<MenuBreadcrumbViewModel> MenuItems { get; init; }= new List<MenuBreadcrumbViewModel>
        {
            new("Learn", null),
            new("Program", null)
        };

        /// <summary>
        /// Wired to the banner img onerror. The event callback rerenders, and because the
        /// placeholder URL is not empty, the img branch stays instead of falling back to the
        /// skeleton.
        /// </summary>
        protected void UsePlaceholder()
            => SingleProgramResponse.BannerImageUrl = ProgramPlaceholderImage;
        protected override async Task OnInitializedAsync()
        {
            // The program details must arrive before the title can join the breadcrumb, so this
            // request runs first and the courses request waits for it.
            SingleProgramResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetSingleProgram>(ExternalCourseControllerRoutes.GetSingleProgram(ProgramUuid));

            // Appended after the two fixed entries, giving for example Learn › Program › the
            // program title.
            MenuItems.Add(new MenuBreadcrumbViewModel(SingleProgramResponse.Title, default));
            await LoadProgramCoursesAsync(_pageIndex);
        }
        /// <summary>
        /// Public so a pager or a derived page can load another page. StateHasChanged is needed
        /// because a call from outside a Blazor event handler would not trigger a rerender on its
        /// own.
        /// </summary>
        public async Task LoadProgramCoursesAsync(int pageIndex)
        {
            ProgramCourses = await HttpClient.GetFromJsonAsync<ResponseOfGetProgramCourses>(_externalCourseRoutes.GetSingleProgramCourses(ProgramUuid, pageIndex));
            StateHasChanged();
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AuthorizeView>(0);
            // Both fragments ignore the authentication state and return the builder method itself
            // as the content to render.
            builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildAuthorizedContent));
            // Sequence 72 sits after the authorized content's range of 2–71, and the
            // not-authorized markup uses 73.
            builder.AddAttribute(72, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => BuildNotAuthorizedContent));
            builder.CloseComponent();
        }

        private void BuildAuthorizedContent(RenderTreeBuilder content)
        {
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "row mb-3");
            content.AddAttribute(4, CssScope);

            content.OpenElement(5, "div");
            content.AddAttribute(6, "class", "col-lg-8 mb-2");
            content.AddAttribute(7, CssScope);

            content.OpenComponent<MenuBreadcrumb>(8);
            // ToArray passes MenuBreadcrumb a snapshot of the trail as it is at render time.
            content.AddComponentParameter(9, "MenuItems", MenuItems.ToArray());
            content.CloseComponent();

            content.AddMarkupContent(10, "\n                ");
            content.OpenElement(11, "div");
            content.AddAttribute(12, "class", "row w-100 h-100 mb-4");
            content.AddAttribute(13, "style", "max-height: 65vh");
            content.AddAttribute(14, CssScope);
            // An empty banner URL shows a full-size skeleton. This covers both the loading state
            // and a loaded program whose banner URL is empty.
            if (string.IsNullOrEmpty(SingleProgramResponse.BannerImageUrl))
            {
                content.OpenComponent<SkeletonFigure>(15);
                content.AddComponentParameter(16, "HeightCss", "100%");
                content.AddComponentParameter(17, "WidthCss", "100%");
                content.CloseComponent();
            }
            else
            {
                content.OpenElement(18, "img");
                content.AddAttribute(19, "onerror", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.ErrorEventArgs>(this, UsePlaceholder));
                content.AddAttribute(20, "src", SingleProgramResponse.BannerImageUrl);
                content.AddAttribute(21, "alt", SingleProgramResponse.Title);
                content.AddAttribute(22, CssScope);
                content.CloseElement();
            }
            content.CloseElement();

            content.AddMarkupContent(23, "\n                ");
            content.OpenElement(24, "div");
            content.AddAttribute(25, "class", "row w-100");
            content.AddAttribute(26, CssScope);
            content.OpenComponent<MainContainer>(27);
            // The overview is a separate fragment, and its sequence numbers 29–56 fill the gap
            // left here between 28 and 57.
            content.AddAttribute(28, "ChildContent", (RenderFragment)BuildOverview);
            content.CloseComponent();
            content.CloseElement();

            content.CloseElement();

            content.AddMarkupContent(57, "\n            ");
            content.OpenElement(58, "div");
            content.AddAttribute(59, "class", "col-lg-4");
            content.AddAttribute(60, CssScope);

            content.OpenComponent<CoursesCardDataBoard>(61);
            content.AddComponentParameter(62, "Title", "In Progress");
            content.AddComponentParameter(63, "RemoteDataUrl", ExternalCourseControllerRoutes.GetEnrolledCourses(null));
            content.CloseComponent();

            content.AddMarkupContent(64, "\n                ");
            content.OpenElement(65, "a");
            content.AddAttribute(66, "class", "btn btn-outline-danger main__text__color portal-btn");
            content.AddAttribute(67, "target", "_blank");
            // The program's URL opens in a new tab because of target _blank.
            content.AddAttribute(68, "href", SingleProgramResponse.ProgramUrl);
            content.AddAttribute(69, "style", "height: 3rem");
            content.AddAttribute(70, CssScope);
            content.AddMarkupContent(71, "\n                    Visit Program\n                ");
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
        }

        private void BuildOverview(RenderTreeBuilder overview)
        {
            // Reference equality, not value equality: any response object returned by the request
            // counts as loaded, even one with empty fields. Five skeleton lines stand in for the
            // heading and paragraph.
            if (ReferenceEquals(SingleProgramResponse, ResponseOfGetSingleProgram.Empty))
            {
                // Each skeleton line takes four sequence numbers. The calls at 29, 34, 39, 44 and
                // 49 therefore occupy 29–32, 34–37, 39–42, 44–47 and 49–52, with whitespace markup
                // at 33, 38, 43 and 48.
                AddSkeletonLine(overview, 29, "1.25rem", "45%", "mb-2");
                overview.AddMarkupContent(33, "\n                            ");
                AddSkeletonLine(overview, 34, ".9rem", "95%", "mb-1");
                overview.AddMarkupContent(38, "\n                            ");
                AddSkeletonLine(overview, 39, ".9rem", "90%", "mb-1");
                overview.AddMarkupContent(43, "\n                            ");
                AddSkeletonLine(overview, 44, ".9rem", "100%", "mb-1");
                overview.AddMarkupContent(48, "\n                            ");
                AddSkeletonLine(overview, 49, ".9rem", "70%", "mb-1");
                return;
            }

            // The heading is raw markup, so the scope attribute is written into the string instead
            // of being added through the builder.
            overview.AddMarkupContent(53, $"<h3 {CssScope}>Who is this program for?</h3>\n                            ");
            overview.OpenElement(54, "p");
            overview.AddAttribute(55, CssScope);
            overview.AddContent(56, SingleProgramResponse.Overview);
            overview.CloseElement();
        }

        /// <summary>
        /// Adds one SkeletonFigure using sequence through sequence+3, with the given height, width
        /// and extra classes.
        /// </summary>
        private static void AddSkeletonLine(RenderTreeBuilder builder, int sequence, string height, string width, string classes)
        {
            builder.OpenComponent<SkeletonFigure>(sequence);
            builder.AddComponentParameter(sequence + 1, "HeightCss", height);
            builder.AddComponentParameter(sequence + 2, "WidthCss", width);
            builder.AddComponentParameter(sequence + 3, "AdditionalClasses", classes);
            builder.CloseComponent();
        }

        /// <summary>
        /// Static because it reads only constants. Shown by AuthorizeView to users who are not
        /// authenticated.
        /// </summary>
        private static void BuildNotAuthorizedContent(RenderTreeBuilder content)
            => content.AddMarkupContent(73, $"<h5 class=\"main__text__color\" {CssScope}>Login to see this page</h5>");
    }
}
