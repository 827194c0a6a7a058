/*
 * Renders a filter bar for a course list: an optional search box plus checkbox toggles for free,
 * premium, starter, each cascaded pathway and enrolled. Each handler records the choice in
 * ViewModel, passes it as a string to the matching QueryFilters method, then raises
 * OnFilterApplied so the parent can react. After the first render the current language is read and
 * applied the same way, so OnFilterApplied fires once without user input. Free and premium toggles
 * appear only for users who hold neither the Admin nor the Teacher role.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Routing.ApiRouting;

namespace BrisaRix.Portal.Client.Components.Programs
{
    public class LearningFilters : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute on every rendered element so that selectors in the
        /// component's isolated stylesheet match them.
        /// </summary>
        private const string CssScope = "b-cbus8oiy8i";

        [Inject]
        private IStringLocalizer<LearningFilters> Localizer { get; set; }
        [Inject]
        private HttpClient HttpClient { get; init; }
        [Inject]
        private IUserAuthHelper UserAuthHelper { get; init; }
        [Parameter]
        public PortalCoursesControllerRoutes QueryFilters { get; set; } = new();
        [Parameter]
        public bool IsFilterableByLanguage { get; set; }
        [Parameter]
        public bool IsFilterableByType { get; set; }
        [Parameter]
        public bool IsFilterableByPathway { get; set; }
        [Parameter]
        public bool Searchable { get; set; }
        [Parameter]
        public EventCallback OnFilterApplied { get; set; }
        /// <summary>
        /// BuildRenderTree enumerates Pathways on every render, so an ancestor must cascade this
        /// value with a non-null Pathways list before the component renders.
        /// </summary>
        [CascadingParameter]
        public ResponseOfGetPathways _responseOfGetPathways { get; set; }

        private ProgramFiltersViewModel ViewModel { get; set; } = new();
        private ResponseOfGetPrograms _responseOfGetPrograms { get; set; } = ResponseOfGetPrograms.Empty;
        /// <summary>
        /// Sent as the enrolled filter value when that toggle is checked; unchecking sends an empty
        /// string instead.
        /// </summary>
        private string Enrolled = "Enrolled";
        /// <summary>
        /// Pathway ids in the order they were checked, so that unchecking one can fall back to the
        /// most recent one still checked.
        /// </summary>
        private readonly List<int> _checkedPathways = new();


        /// <summary>
        /// Maps a display name to a language code; a new dictionary is built on each call.
        /// </summary>
        Dictionary<string, string> ProgramLanguage() => new Dictionary<string, string>
        {
            { "English", "en" },
            { "Spanish", "es" }
        };
        Dictionary<string, string> CourseType() => new Dictionary<string, string>
        {
            { "All", "" },
            { "Self paced", "self" },
            { "Instructor lead", "instructor" }
        };
        /// <summary>
        /// Runs only on the first render, so later re-renders do not reapply the language filter or
        /// raise OnFilterApplied again.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                StateHasChanged();
                ViewModel.Language = ApiRouting.ExternalCourseControllerRoutes.GetCurrentLanguage();
                await ApplyLanguageFilter();
            }

        }

        /// <summary>
        /// The handler runs before the callback so the parent already sees the updated QueryFilters
        /// when it responds to OnFilterApplied.
        /// </summary>
        private async Task ApplyFilter(Action<string> filterHandler, string value)
        {
            filterHandler(value);
            await OnFilterApplied.InvokeAsync();
        }
        private async Task ApplyLanguageFilter()
        {
            await ApplyFilter(QueryFilters.FilterLanguage, ViewModel.Language);
        }
        /// <summary>
        /// Wired to the input's change event, so it fires when the edit is committed rather than on
        /// each keystroke.
        /// </summary>
        private async Task ApplySearchStringFilter()
        {
            await ApplyFilter(QueryFilters.FilterSearchString, ViewModel.SearchString);

        }

        /// <summary>
        /// The toggle must supply a bool in Value or the cast throws; the int part of the tuple is
        /// not used here. The filter receives "True" or "False".
        /// </summary>
        private async Task ApplyFreeCoursesFilter((ChangeEventArgs value, int? output) args)
        {
            ViewModel.IsFree = (bool)args.value.Value;
            await ApplyFilter(QueryFilters.FilterFreeCourses, ViewModel.IsFree.ToString());
        }

        private async Task ApplyPaidCoursesFilter((ChangeEventArgs value, int? output) args)
        {
            ViewModel.IsPaid = (bool)args.value.Value;
            await ApplyFilter(QueryFilters.FilterPaidCourses, ViewModel.IsPaid.ToString());
        }

        private async Task ApplyStarterCourseFilter((ChangeEventArgs value, int? output) args)
        {
            ViewModel.IsStarterCourse = (bool)args.value.Value;
            await ApplyFilter(QueryFilters.FilterStarterCourse, ViewModel.IsStarterCourse.ToString());

        }

        private async Task ApplyEnrolledCoursesFilter((ChangeEventArgs value, int? output) args)
        {
            // A checked toggle yields "Enrolled" and an unchecked one yields an empty string, not
            // "False" as in the other toggles.
            ViewModel.Enrolled = (bool)args.value.Value ? Enrolled : string.Empty;
            await ApplyFilter(QueryFilters.FilterEnrolledCourses, ViewModel.Enrolled);
        }

        /// <summary>
        /// Example: checking pathway 3 and then 5 sends "5" with the list at [3, 5]; unchecking 5
        /// sends "3"; unchecking 3 sends "0". A null id is read as 0.
        /// </summary>
        private async Task ApplyPathwayFilter((ChangeEventArgs value, int? output) args)
        {
            if ((bool)args.value.Value)
            {
                ViewModel.Pathway = args.output.GetValueOrDefault();
                _checkedPathways.Add(ViewModel.Pathway);
            }
            else
            {
                // Clearing a pathway toggle falls back to the last pathway still checked, or to 0
                // when none is left. Only one pathway id is held at a time.
                _checkedPathways.Remove(args.output.GetValueOrDefault());
                ViewModel.Pathway = _checkedPathways.Count > 0 ? _checkedPathways[^1] : 0;
            }
            await ApplyFilter(QueryFilters.FilterPathway, ViewModel.Pathway.ToString());
        }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match frames between renders;
        /// the pathway loop reuses 41 to 45 for every pathway it emits.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddComponentParameter(1, "Model", ViewModel);
            // ViewModel is the EditForm model; the EditContext passed to the child content is not
            // read.
            builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "d-flex");
                content.AddAttribute(5, CssScope);
                if (Searchable)
                {
                    content.OpenElement(6, "div");
                    content.AddAttribute(7, "class", "search-bar-container mx-4");
                    content.AddAttribute(8, CssScope);
                    content.OpenElement(9, "div");
                    content.AddAttribute(10, "class", "input-group input-group-sm");
                    content.AddAttribute(11, CssScope);
                    content.OpenElement(12, "input");
                    content.AddAttribute(13, "type", "text");
                    content.AddAttribute(14, "class", "form-control bg-transparent primary__grey text-white-50 list__filters me-2");
                    content.AddAttribute(15, "placeholder", (string)Localizer["Search by name"]);
                    content.AddAttribute(16, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ApplySearchStringFilter));
                    // Together with the oninput binder below, this keeps SearchString updated on
                    // every keystroke, while the onchange handler above applies the filter only on
                    // commit.
                    content.AddAttribute(17, "value", BindConverter.FormatValue(ViewModel.SearchString));
                    content.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder(this, value => ViewModel.SearchString = value, ViewModel.SearchString));
                    // Tells the renderer that the binder writes "value", so the DOM value and the
                    // bound field stay in step.
                    content.SetUpdatesAttributeName("value");
                    content.AddAttribute(19, CssScope);
                    content.CloseElement();
                    content.AddMarkupContent(20, "\n                    ");
                    content.AddMarkupContent(21, "<span class=\"d-flex align-self-center me-2\" " + CssScope + "><i class=\"oi oi-magnifying-glass\" " + CssScope + "></i></span>");
                    content.CloseElement();
                    content.CloseElement();
                }
                content.OpenElement(22, "div");
                content.AddAttribute(23, "class", "filter-checks");
                content.AddAttribute(24, CssScope);
                // Users with either role never see the free or premium toggles and so cannot
                // change those two filters.
                if (!UserAuthHelper.HasValidRole(new[] { UserRoles.Admin, UserRoles.Teacher }))
                {
                    content.OpenComponent<CheckBoxToggleButton>(25);
                    content.AddComponentParameter(26, "OnChange", EventCallback.Factory.Create<(ChangeEventArgs, int?)>(this, ApplyFreeCoursesFilter));
                    content.AddComponentParameter(27, "StringId", "free");
                    content.AddComponentParameter(28, "Classes", "filter-check");
                    content.AddComponentParameter(29, "Text", "Free");
                    content.CloseComponent();
                    content.AddMarkupContent(30, "\n                ");
                    content.OpenComponent<CheckBoxToggleButton>(31);
                    content.AddComponentParameter(32, "OnChange", EventCallback.Factory.Create<(ChangeEventArgs, int?)>(this, ApplyPaidCoursesFilter));
                    content.AddComponentParameter(33, "StringId", "premium");
                    content.AddComponentParameter(34, "Classes", "filter-check");
                    content.AddComponentParameter(35, "Text", "Premium Course");
                    content.CloseComponent();
                }
                content.OpenComponent<CheckBoxToggleButton>(36);
                content.AddComponentParameter(37, "OnChange", EventCallback.Factory.Create<(ChangeEventArgs, int?)>(this, ApplyStarterCourseFilter));
                content.AddComponentParameter(38, "StringId", "starter");
                content.AddComponentParameter(39, "Classes", "filter-check");
                content.AddComponentParameter(40, "Text", "Starter Course");
                content.CloseComponent();
                // One toggle per pathway, identified by IntId, so ApplyPathwayFilter receives the
                // pathway id in the tuple's second item.
                foreach (ResponseOfGetPathways.Pathway pathway in _responseOfGetPathways.Pathways)
                {
                    content.OpenComponent<CheckBoxToggleButton>(41);
                    content.AddComponentParameter(42, "OnChange", EventCallback.Factory.Create<(ChangeEventArgs, int?)>(this, ApplyPathwayFilter));
                    content.AddComponentParameter(43, "IntId", (int?)pathway.Id);
                    content.AddComponentParameter(44, "Classes", "filter-check");
                    content.AddComponentParameter(45, "Text", pathway.Name);
                    content.CloseComponent();
                }
                // The enrolled toggle is always rendered last, after all pathway toggles.
                content.OpenComponent<CheckBoxToggleButton>(46);
                content.AddComponentParameter(47, "OnChange", EventCallback.Factory.Create<(ChangeEventArgs, int?)>(this, ApplyEnrolledCoursesFilter));
                content.AddComponentParameter(48, "StringId", "enrolled");
                content.AddComponentParameter(49, "Classes", "filter-check");
                content.AddComponentParameter(50, "Text", "Enrolled");
                content.CloseComponent();
                // Closes the filter-checks div and then the outer d-flex div; the EditForm is
                // closed after the child content returns.
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
