/*
 * Loads the leaderboard ranking over HTTP once, when the component initializes, and turns each
 * returned row into a LeaderboardViewModel that carries the row's position. Rendering then follows
 * one of three states. While the list field is still null, it shows the LoadingLeaderboard
 * skeleton. If the list is empty, it shows a localized "not available" message. Otherwise it shows
 * a Radzen data grid with rank, alias and points columns.
 */
#pragma warning disable CS8618
 
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.LeaderboardController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components.Leaderboard;

public class LeaderboardList: ComponentBase
{
    /// <summary>
    /// Null means the request has not finished yet. After initialization this field is always set,
    /// because a null response and a thrown exception both assign an empty list.
    /// </summary>
    private List<LeaderboardViewModel> _rankingListViewModel;
    [Inject] private HttpClient HttpClient { get; init; }
    [Inject] private IStringLocalizer<LeaderboardList> Localizer { get; set; }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            var ranking = await HttpClient.GetFromJsonAsync<List<ResponseOfLeaderBoardRanking>>(ApiRouting.LeaderboardControllerRoutes.GetRanking());
            if (ranking is null)
            {
                _rankingListViewModel = new();
                return;
            }
            _rankingListViewModel = ranking.Select(row =>
            {
                // The second argument is the row's zero-based index in the response: the first
                // entry gets 0 and the third gets 2.
                return new LeaderboardViewModel(row, ranking.IndexOf(row));
            }).ToList();
        }
        catch (Exception)
        {
            // Any failure, such as a network error or bad JSON, lands in the same empty state as a
            // missing ranking, so the user sees the message instead of an endless loader.
            _rankingListViewModel = new();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Blazor renders once before the awaited request completes, so this branch shows the
        // skeleton during loading.
        if (_rankingListViewModel is null)
        {
            __builder.OpenComponent<LoadingLeaderboard>(0);
            __builder.CloseComponent();
            return;
        }

        // This covers a null response, a caught exception and a ranking that came back with no
        // rows.
        if (!_rankingListViewModel.Any())
        {
            __builder.OpenElement(1, "span");
            __builder.AddAttribute(2, "class", "text-white-50 fst-italic pt-3");
            __builder.AddContent(3, Localizer["Ranking not available"].Value);
            __builder.CloseElement();
            return;
        }

        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "leaderboard-grid rounded");
        __builder.OpenComponent<RadzenDataGrid<LeaderboardViewModel>>(6);
        __builder.AddComponentParameter(7, "ColumnWidth", "200px");
        __builder.AddComponentParameter(8, "Data", _rankingListViewModel);
        __builder.AddComponentParameter(9, "AllowSorting", false);
        __builder.AddComponentParameter(10, "AllowFiltering", false);
        __builder.AddComponentParameter(11, "AllowPaging", false);
        __builder.AddComponentParameter(12, "PageSize", 10);
        __builder.AddComponentParameter(13, "PagerHorizontalAlign", HorizontalAlign.Center);
        // Each AddColumn call writes into the grid's Columns fragment in this order, which sets
        // the left-to-right column order.
        __builder.AddComponentParameter(14, "Columns", (RenderFragment)(columns =>
        {
            AddColumn(columns, "Rank", Localizer["Rank"].Value, ranking => ranking.Rank);
            AddColumn(columns, "UserAlias", Localizer["Username"].Value, ranking => ranking.UserAlias);
            AddColumn(columns, "TotalPoints", Localizer["Points"].Value, ranking => ranking.TotalPoints);
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    /// <summary>
    /// The same sequence numbers are reused on each call, which is fine because every column is its
    /// own component frame. The cell's content comes from cellValue rather than from Property.
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, string property, string title, Func<LeaderboardViewModel, object?> cellValue)
    {
        builder.OpenComponent<RadzenDataGridColumn<LeaderboardViewModel>>(0);
        builder.AddComponentParameter(1, "Property", property);
        builder.AddComponentParameter(2, "Title", title);
        builder.AddComponentParameter(3, "CssClass", "main__text__color font-weight-bold");
        builder.AddComponentParameter(4, "Filterable", false);
        builder.AddComponentParameter(5, "Width", "100px");
        builder.AddComponentParameter(6, "Template", (RenderFragment<LeaderboardViewModel>)(ranking => cell =>
        {
            cell.OpenElement(7, "div");
            // Each cell is wrapped in a div that takes the row's class, so styling per row applies
            // to every column.
            cell.AddAttribute(8, "class", ranking.RowClass);
            cell.AddContent(9, cellValue(ranking));
            cell.CloseElement();
        }));
        builder.CloseComponent();
    }
}
