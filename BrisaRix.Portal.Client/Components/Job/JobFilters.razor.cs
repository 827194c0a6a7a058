/*
 * Renders a row of job-search filter controls and pushes each chosen value into the route object
 * the parent passes in as QueryFilters, then raises OnFilterApplied so the parent can react. Text
 * boxes and selects keep the typed or picked value in ViewModel through oninput. On change, the
 * matching Apply method hands that value to the QueryFilters handler named for the field. At
 * start-up the component fetches job types from the API to fill the type list and applies the
 * match filter once with its initial value. The date list is rebuilt from the current UTC time on
 * every render.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels.Jobs;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Pagination;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Blazored.LocalStorage;

namespace BrisaRix.Portal.Client.Components.Job;

public class JobFilters : ComponentBase
{
    private GalrizoApiFilterPaginationParameters _galrizoFilter = new();
    /// <summary>
    /// Starts as "Interesting", the same value the match select marks as selected, so the first
    /// applied match filter agrees with what the user sees.
    /// </summary>
    public string MatchingFilterValue { get; set; } = "Interesting";
    private JobsFiltersViewModel? ViewModel { get; set; } = new();
    private Dictionary<string, string> _jobTypes = new();

    /// <summary>
    /// Placeholder option that heads both selects; its empty value is what the filter handler
    /// receives when the user picks it again.
    /// </summary>
    private KeyValuePair<string, string> DefaultSelect() => 
        new($"{Localizer["Choose"]}...", "");

    [Inject]
    private HttpClient? HttpClient { get; init; }

    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; set; } = default!;

    [Inject]
    private IStringLocalizer<JobFilters> Localizer { get; set; } = default!;

    [Parameter] 
    public EventCallback OnFilterApplied { get; set; }

    [Parameter]
    public LegacyJobsControllerRoutes QueryFilters { get; set; } = new();

    /// <summary>
    /// Called on every render, so each offset is counted back from the moment of rendering; a month
    /// is taken as 30 days. Keys are the shown labels and values are the option values.
    /// </summary>
    private Dictionary<string, string> _dateIntervals()
    {
        Dictionary<string, string> options = new();

        options.Add(DefaultSelect().Key, DefaultSelect().Value);
        options.Add(Localizer["1 day ago"], GetUtcDateSinceDays(1));
        options.Add(Localizer["Last 7 days"], GetUtcDateSinceDays(7));
        options.Add(Localizer["Last month"], GetUtcDateSinceDays(30));

        return options;
    }

    protected override async Task OnInitializedAsync()
    {
        _jobTypes.Add(DefaultSelect().Key, DefaultSelect().Value);

        // The await lets the component render once with only the placeholder type, then again with
        // the fetched types when this method finishes. A null response makes the loop below throw.
        var jobTypes = await HttpClient!.GetFromJsonAsync<ResponseOfGetJobTypes>(LegacyJobsControllerRoutes.GetJobTypes());

        // Keys are localized names, so two types whose names localize to the same text would make
        // Add throw; the id, as a string, becomes the option value.
        foreach (var item in jobTypes!.JobTypes)
            _jobTypes.Add(Localizer[item.Name], $"{item.Id}");

        _galrizoFilter.Match = MatchingFilterValue;

        // Runs the match filter through the same path as a user change, so the parent receives
        // OnFilterApplied once at start-up.
        await ApplyFilter(QueryFilters.FilterMatch, _galrizoFilter.Match);
    }

    /// <summary>
    /// Example: at 14:05:09 UTC, sinceDays 7 gives the same clock time seven days earlier, written
    /// month first with leading zeros and a 24-hour clock.
    /// </summary>
    private static string GetUtcDateSinceDays(double sinceDays)
    {
        var now = DateTime.UtcNow;

        now = now.Subtract((TimeSpan.FromDays(sinceDays)));
        
        // In a custom format, '/' and ':' take the culture's separators, so the invariant culture
        // keeps the string the server parses the same everywhere.
        return now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Updates the route filters before notifying the parent, so the callback already sees the new
    /// value.
    /// </summary>
    private async Task ApplyFilter(Action<string> filterHandler, string value)
    {
        filterHandler(value);
        await OnFilterApplied.InvokeAsync();
    }

    /// <summary>
    /// By the time change fires, the oninput binder has copied the latest text into ViewModel,
    /// because input events come before change events.
    /// </summary>
    private async Task ApplyTitleFilter() =>
        await ApplyFilter(QueryFilters.FilterTitle, ViewModel!.Title);

    private async Task ApplyCompanyFilter() =>
        await ApplyFilter(QueryFilters.FilterCompany, ViewModel!.Company);

    private async Task ApplyLocationFilter() =>
        await ApplyFilter(QueryFilters.FilterLocation, ViewModel!.Location);

    private async Task ApplyTypeFilter() =>
        await ApplyFilter(QueryFilters.FilterType, ViewModel!.Type);

    private async Task ApplyDateFilter() =>
        await ApplyFilter(QueryFilters.FilterDate, ViewModel!.Date);

    /// <summary>
    /// Passed as OnChange to the enum select below; a null selection formats to an empty string.
    /// </summary>
    public async Task ApplyMatchingFilter(ChangeEventArgs args)
    {
        MatchingFilterValue = $"{args.Value}";
        _galrizoFilter.Match = MatchingFilterValue;
        await ApplyFilter(QueryFilters.FilterMatch, _galrizoFilter.Match);
    }

    /// <summary>
    /// Sequence numbers are fixed per call site so the renderer can match elements across renders.
    /// The company and location block uses 15 to 26 only when shown. Each helper opens a region, so
    /// its own numbers restart at zero without clashing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col col-sm-6 col-md-6 col-lg-6");
        builder.OpenElement(4, "div");
        // Adds a bottom margin only when the company and location row follows.
        builder.AddAttribute(5, "class", "input-group input-group-sm " + (SettingsProvider.ShowCompanyAndLocationFiltersForJobs ? "mb-3" : "mb-0"));
        builder.AddMarkupContent(6, "<span class=\"input-group-text main__text__color border-dark list__filters bg-black\"><i class=\"oi oi-magnifying-glass\"></i></span>");
        AddTextInput(builder, 7, Localizer["Search title"], ViewModel!.Title, value => ViewModel!.Title = value, ApplyTitleFilter);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col col-sm-6 col-md-6 col-lg-6");
        builder.OpenComponent<SelectFromEnum<FilteringCriteria>>(10);
        builder.AddComponentParameter(11, "BadgeText", (string)Localizer["Matches"]);
        // Only Interesting is marked as selected, which matches the initial MatchingFilterValue.
        builder.AddComponentParameter(12, "IsSelectedFunc", new Func<FilteringCriteria, bool>(filter => filter == FilteringCriteria.Interesting));
        builder.AddComponentParameter(13, "GetDisplayValueFunc", new Func<FilteringCriteria, string>(filter =>
            filter == FilteringCriteria.Interesting ? Localizer["Interesting"] : Localizer[filter.ToString()]));
        builder.AddComponentParameter(14, "OnChange", EventCallback.Factory.Create<ChangeEventArgs>(this, ApplyMatchingFilter));
        builder.CloseComponent();
        builder.CloseElement();

        if (SettingsProvider.ShowCompanyAndLocationFiltersForJobs)
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col-sm-6 col-md-6 col-lg-6");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "input-group input-group-sm mb-3");
            AddLabel(builder, 19, Localizer["Company"]);
            AddTextInput(builder, 20, Localizer["Search company name"], ViewModel!.Company, value => ViewModel!.Company = value, ApplyCompanyFilter);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col col-sm-6 col-md-6 col-lg-6 mb-3");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "input-group input-group-sm");
            AddLabel(builder, 25, Localizer["Location"]);
            AddTextInput(builder, 26, Localizer["Search job location"], ViewModel!.Location, value => ViewModel!.Location = value, ApplyLocationFilter);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "col col-sm-6 col-md-6 col-lg-6");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "input-group input-group-sm");
        AddLabel(builder, 31, Localizer["Type"]);
        AddSelect(builder, 32, ViewModel!.Type, value => ViewModel!.Type = value, ApplyTypeFilter, _jobTypes);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "col col-sm-6 col-md-6 col-lg-6");
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "input-group input-group-sm");
        AddLabel(builder, 37, Localizer["Date"]);
        AddSelect(builder, 38, ViewModel!.Date, value => ViewModel!.Date = value, ApplyDateFilter, _dateIntervals());
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// The region gives the span its own sequence space, so this helper can be called from several
    /// places with different outer sequence numbers.
    /// </summary>
    private static void AddLabel(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "input-group-text main__text__color border-dark list__filters bg-black");
        builder.AddContent(2, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddTextInput(RenderTreeBuilder builder, int sequence, string placeholder, string value, Action<string> setValue, Func<Task> onChange)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "text");
        builder.AddAttribute(2, "class", "form-control bg-transparent primary__grey text-white-50 list__filters");
        builder.AddAttribute(3, "placeholder", placeholder);
        // onchange fires when the edit is committed and runs the Apply method; the oninput binder
        // below keeps ViewModel current on every keystroke.
        builder.AddAttribute(4, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, onChange));
        builder.AddAttribute(5, "value", BindConverter.FormatValue(value));
        builder.AddAttribute(6, "oninput", EventCallback.Factory.CreateBinder(this, setValue, value));
        // Tells the renderer that the browser updates the value attribute through this binder, so
        // the diff tracks it instead of overwriting what the user typed.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddSelect(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue, Func<Task> onChange, Dictionary<string, string> options)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "select");
        builder.AddAttribute(1, "class", "form-select bg-transparent text-white-50 list__filters");
        builder.AddAttribute(2, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, onChange));
        builder.AddAttribute(3, "value", BindConverter.FormatValue(value));
        builder.AddAttribute(4, "oninput", EventCallback.Factory.CreateBinder(this, setValue, value));
        builder.SetUpdatesAttributeName("value");

        // Every option reuses sequences 5 to 8, since items produced in a loop share a sequence.
        // The dictionary's enumeration order sets the order shown.
        foreach (var (text, optionValue) in options)
        {
            builder.OpenElement(5, "option");
            builder.AddAttribute(6, "class", "bg-dark");
            builder.AddAttribute(7, "value", optionValue);
            builder.AddContent(8, text);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseRegion();
    }
}
