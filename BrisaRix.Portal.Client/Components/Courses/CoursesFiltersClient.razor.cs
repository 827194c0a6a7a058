/*
 * Filters a course list supplied by the parent entirely in the browser. The search box, order
 * select and language select each write into a private form model and then rerun one pipeline over
 * `Courses`: order first, then search term, then language. The result goes into `FilteredCourses`,
 * and `OnFilterApplied` is raised so the parent can react. On first render the language filter is
 * seeded from the current culture when `FilterByCurrentLanguage` is set. Every render afterwards
 * recomputes `FilteredCourses` from the form state without raising the callback.
 */
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetExternalCourses;
using BrisaRix.Portal.Shared.Constants;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Courses;

[Obsolete("Deprecated implementation. Use an alternative that supports server filtering.")]
public class CoursesFiltersClient : ComponentBase
{
    /// <summary>
    /// Blazor CSS isolation attribute for this component's scoped stylesheet; it is added bare to
    /// every element here, and the literal inside the search-icon markup must match it.
    /// </summary>
    private const string ScopeAttribute = "b-4mljempc2j";

    //Course Filtering
    public IEnumerable<Course> FilteredCourses { get; private set; } = new List<Course>();
    /// <summary>
    /// Looked up with the keys "Search", "Order" and "Language", and with the enum member names
    /// shown in the selects.
    /// </summary>
    [Inject] private IStringLocalizer<CoursesFiltersClient> Localizer { get; set; }
    /// <summary>
    /// Source sequence for every filter pass; each pass starts again from it, so filters never
    /// stack on an earlier result.
    /// </summary>
    [Parameter] public IEnumerable<Course> Courses { get; set; }

    /// <summary>
    /// Current state of every control, used as the `EditForm` model and read by both filter paths.
    /// </summary>
    private FilterForm FilterFormModel { get; set; } = new FilterForm() {};
    /// <summary>
    /// Set only on the first render and used only to seed the language filter there.
    /// </summary>
    private LanguageFilter _defaultLanguage;
    [Parameter] public EventCallback OnFilterApplied { get; set; }
    /// <summary>
    /// When true, the first render preselects the language matching the current culture; when
    /// false, language filtering starts at `None`, which keeps every course.
    /// </summary>
    [Parameter] public bool FilterByCurrentLanguage { get; set; }

    /// <summary>
    /// Form fields for type, difficulty and skills are held here, but the filter pipeline reads
    /// only order, search text and language.
    /// </summary>
    private class FilterForm
    {
        public OrderFilter OrderFilterValue { get; set; }
        public TypeFilter TypeFilterValue { get; set; }
        public DifficultyFilter DifficultyFilterValue { get; set; }
        public SkillsFilter SkillsFilterValue { get; set; }
        public LanguageFilter LanguageFilterValue { get; set; }
        public string SearchValue { get; set; } = string.Empty;
    }

    /// <summary>
    /// `None` leaves the incoming order of `Courses` untouched.
    /// </summary>
    private enum OrderFilter
    {
        None,
        Newest,
        Oldest,
    }

    private enum TypeFilter
    {
        None,
        Free,
        Paid,
    }

    private enum SkillsFilter
    {
        All,
        Hacking
    }

    /// <summary>
    /// `None` applies no language restriction; `English` and `Spanish` split courses by
    /// course-number prefix.
    /// </summary>
    private enum LanguageFilter
    {
        None,
        English,
        Spanish
    }

    private enum DifficultyFilter
    {
        None,
        Easy,
        Medium,
        High,
    }

    /// <summary>
    /// Language filtering happens after rendering because the default depends on the current
    /// culture. Only the first render seeds the form with the default. Every later render reapplies
    /// the order, search and language filters to the current Courses.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        // The culture default must be written before the pipeline below runs, so the very first
        // `FilteredCourses` already honours it.
        if (firstRender)
        {
            _defaultLanguage = FilterByCurrentLanguage ? GetDefaultLanguage() : LanguageFilter.None;
            FilterFormModel.LanguageFilterValue = _defaultLanguage;
        }
        
        // Same order as `ApplyAllFiltersAsync`: order, then search, then language. The result is a
        // deferred query over `Courses`, evaluated whenever it is enumerated.
        FilteredCourses = FilterByLanguage(FilterBySearchTerm(FilterByOrder(Courses, FilterFormModel.OrderFilterValue),
            FilterFormModel.SearchValue), FilterFormModel.LanguageFilterValue);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // `EditForm` binds to `FilterFormModel`; the controls inside update the model through
        // their own change handlers, not through form binding.
        builder.OpenComponent<EditForm>(0);
        builder.AddComponentParameter(1, "Model", FilterFormModel);
        builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
        {
            formBuilder.OpenElement(3, "div");
            formBuilder.AddAttribute(4, "class", "row");
            formBuilder.AddAttribute(5, ScopeAttribute);

            formBuilder.OpenElement(6, "div");
            formBuilder.AddAttribute(7, "class", "col-7");
            formBuilder.AddAttribute(8, ScopeAttribute);
            formBuilder.OpenElement(9, "div");
            formBuilder.AddAttribute(10, "class", "input-group input-group-sm mb-3");
            formBuilder.AddAttribute(11, ScopeAttribute);
            formBuilder.AddMarkupContent(12, "<span class=\"input-group-text main__text__color border-dark\" b-4mljempc2j><i class=\"oi oi-magnifying-glass\" b-4mljempc2j></i></span>");
            formBuilder.OpenElement(13, "input");
            formBuilder.AddAttribute(14, "type", "text");
            formBuilder.AddAttribute(15, "class", "form-control bg-transparent primary__grey text-white-50");
            formBuilder.AddAttribute(16, "placeholder", Localizer["Search"].Value);
            // Fires on every keystroke, so the whole pipeline reruns and `OnFilterApplied` is
            // raised once per character typed.
            formBuilder.AddAttribute(17, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ApplySearchFilterAsync));
            formBuilder.AddAttribute(18, ScopeAttribute);
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.CloseElement();

            formBuilder.OpenElement(19, "div");
            formBuilder.AddAttribute(20, "class", "col-5");
            formBuilder.AddAttribute(21, ScopeAttribute);
            // The order select is built from the enum: the predicate is true only for `None`, and
            // `None` is shown with empty text while other members show their localized name.
            formBuilder.OpenComponent<SelectFromEnum<OrderFilter>>(22);
            formBuilder.AddComponentParameter(23, "BadgeText", Localizer["Order"].Value);
            formBuilder.AddComponentParameter(24, "IsSelectedFunc", new Func<OrderFilter, bool>(filter => filter == OrderFilter.None));
            formBuilder.AddComponentParameter(25, "GetDisplayValueFunc", new Func<OrderFilter, string>(filter =>
                filter == OrderFilter.None ? "" : Localizer[filter.ToString()].Value));
            formBuilder.AddComponentParameter(26, "OnChange", EventCallback.Factory.Create<ChangeEventArgs>(this, ApplyOrderFilterAsync));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();

            formBuilder.CloseElement();

            formBuilder.OpenElement(27, "div");
            formBuilder.AddAttribute(28, "class", "row");
            formBuilder.AddAttribute(29, ScopeAttribute);
            formBuilder.OpenElement(30, "div");
            formBuilder.AddAttribute(31, "class", "col-4");
            formBuilder.AddAttribute(32, ScopeAttribute);
            // The language select follows the same pattern as the order select, and its change
            // handler parses the chosen value back into `LanguageFilter`.
            formBuilder.OpenComponent<SelectFromEnum<LanguageFilter>>(33);
            formBuilder.AddComponentParameter(34, "BadgeText", Localizer["Language"].Value);
            formBuilder.AddComponentParameter(35, "IsSelectedFunc", new Func<LanguageFilter, bool>(filter => filter == LanguageFilter.None));
            formBuilder.AddComponentParameter(36, "GetDisplayValueFunc", new Func<LanguageFilter, string>(filter =>
                filter == LanguageFilter.None ? "" : Localizer[filter.ToString()].Value));
            formBuilder.AddComponentParameter(37, "OnChange", EventCallback.Factory.Create<ChangeEventArgs>(this, ApplyLanguageFilter));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Rebuilds the filtered sequence from the full `Courses` list, applying order, search and
    /// language in that order, and then notifies the parent.
    /// </summary>
    private async Task ApplyAllFiltersAsync()
    {
        FilteredCourses = Courses;
        FilteredCourses = FilterByOrder(FilteredCourses, FilterFormModel.OrderFilterValue);
        FilteredCourses = FilterBySearchTerm(FilteredCourses, FilterFormModel.SearchValue);
        FilteredCourses = FilterByLanguage(FilteredCourses, FilterFormModel.LanguageFilterValue);

        // If the parent bound no handler, invoking the empty `EventCallback` completes without
        // doing anything.
        await OnFilterApplied.InvokeAsync();
    }

    #region Methods for each filter type

    private async Task ApplySearchFilterAsync(ChangeEventArgs eventArgs)
    {
        // A null input value becomes an empty string, which the search filter treats as no filter.
        FilterFormModel.SearchValue = eventArgs.Value?.ToString() ?? string.Empty;
        await ApplyAllFiltersAsync();
    }

    private async Task ApplyOrderFilterAsync(ChangeEventArgs eventArgs)
    {
        // The select's value must be a member name or number of `OrderFilter`; for example,
        // "Newest" or "1" both give `Newest`.
        FilterFormModel.OrderFilterValue = ParseObjectToEnum<OrderFilter>(eventArgs.Value);
        await ApplyAllFiltersAsync();
    }

    private void ApplyTypeFilter(ChangeEventArgs eventArgs)
    {
    }

    private void ApplyDifficultyFilter(ChangeEventArgs eventArgs)
    {
    }

    private void ApplySkillsFilter(ChangeEventArgs eventArgs)
    {
    }

    private async Task ApplyLanguageFilter(ChangeEventArgs eventArgs)
    {
        FilterFormModel.LanguageFilterValue = ParseObjectToEnum<LanguageFilter>(eventArgs.Value);
        await ApplyAllFiltersAsync();
    }

    #endregion

    #region Private Filter Methods

    /// <summary>
    /// Matches case-insensitively by lower-casing both sides. Terms shorter than two characters
    /// return the input unchanged, so "n" keeps every course, while "ne" keeps "Network Basics" and
    /// "Intro to NET".
    /// </summary>
    private IEnumerable<Course> FilterBySearchTerm(IEnumerable<Course> courses, string filter)
    {
        //If filter length is less than 2, it doesn't matter
        if (filter.Length < 2)
            return courses;

        return courses.Where(course => course.CourseName.ToLower().Contains(filter.ToLower()));
    }

    /// <summary>
    /// Sorts by `StartDate`, with `Newest` descending and `Oldest` ascending; `None` returns the
    /// sequence as given.
    /// </summary>
    private IEnumerable<Course> FilterByOrder(IEnumerable<Course> courses, OrderFilter filter) => filter switch
    {
        OrderFilter.Newest => courses.OrderByDescending(course => course.StartDate),
        OrderFilter.Oldest => courses.OrderBy(course => course.StartDate),
        _ => courses
    };

    /// <summary>
    /// A course counts as Spanish when its `CourseNumber` starts with an upper-case "S" (e.g.
    /// "S101") and as English otherwise (e.g. "101" or "s101").
    /// </summary>
    private IEnumerable<Course> FilterByLanguage(IEnumerable<Course> courses, LanguageFilter filter) => filter switch
    {
        LanguageFilter.English => courses.Where(course => !course.CourseNumber.StartsWith("S")),
        LanguageFilter.Spanish => courses.Where(course => course.CourseNumber.StartsWith("S")),
        _ => courses
    };

    /// <summary>
    /// The culture name must equal `CultureNames.SpanishCultureName` exactly to yield `Spanish`;
    /// any other name yields `English`, never `None`.
    /// </summary>
    private LanguageFilter GetDefaultLanguage()
    {
        return System.Globalization.CultureInfo.CurrentCulture.Name == CultureNames.SpanishCultureName
            ? LanguageFilter.Spanish
            : LanguageFilter.English;
    }
    #endregion

    #region Helper Methods
    /// <summary>
    /// Uses `Enum.Parse`, which accepts member names (case-sensitive) or numeric strings; a null
    /// value becomes an empty string, and `Enum.Parse` throws on that.
    /// </summary>
    private T ParseObjectToEnum<T>(object obj) where T : Enum {
        var enumType = typeof(T);
        return (T)Enum.Parse(enumType, obj?.ToString() ?? string.Empty);
    }
    #endregion

}
