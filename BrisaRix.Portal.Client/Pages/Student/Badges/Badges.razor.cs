/*
 * Lists every badge returned by the badges API, with a live name filter, behind an authorization
 * check. OnInitializedAsync builds the breadcrumb, fetches the badges once and copies them into
 * _filteredBadges. FilterBySearchTerm is wired to the search box's oninput event and swaps
 * _filteredBadges between the full list and a filtered one. RenderAuthorized picks one of three
 * states from _filteredBadges: null means still loading, empty shows a no-items message, and
 * anything else shows the badge list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Badges;
using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.BadgesController;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using BrisaRix.Portal.Shared.Routing.ApiRouting;

namespace BrisaRix.Portal.Client.Pages.Student.Badges;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/badges")]
public class Badges : ComponentBase
{
    [Inject]
    private HttpClient HttpClient { get; init; } = default!;
    [Inject]
    private IStringLocalizer<Badges> Localizer { get; set; } = default!;
    
    private readonly List<MenuBreadcrumbViewModel> _menuItems = new();

    private ResponseOfGetBadges _responseOfGetBadges = ResponseOfGetBadges.Empty;
    /// <summary>
    /// Stays null until the fetch completes, which RenderAuthorized reads as the loading state.
    /// </summary>
    private List<ResponseOfGetBadges.Badge>? _filteredBadges;

    protected override async Task OnInitializedAsync()
    {
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Learn"], null));
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Badges"], "/badges"));

        // The first render happens while this await is pending, so the page shows "Loading..."
        // until the response arrives.
        ResponseOfGetBadges responseOfGetBadges = await HttpClient
            .GetFromJsonAsync<ResponseOfGetBadges>(BadgesControllerRoutes.GetAllBadges());

        _responseOfGetBadges = responseOfGetBadges;
        // Copied into a new list so the initial filtered view is a separate list object from the
        // response's list.
        _filteredBadges = new List<ResponseOfGetBadges.Badge>(_responseOfGetBadges.Badges);
    }

    private void FilterBySearchTerm(ChangeEventArgs args)
    {
        // Reset to the full list first, so a filter that is cleared or shortened below three
        // characters shows every badge again; this assigns the response's own list, not a copy.
        _filteredBadges = _responseOfGetBadges.Badges;
            
        string filter = args.Value?.ToString() ?? string.Empty;
        
        // Terms of one or two characters do not filter: "go" leaves all badges, while "gold" keeps
        // only names containing it.
        if (filter.Length < 3)
        {
            return;
        }
            
        // Case-insensitive substring match by lowering both sides: "gold" matches a badge named
        // "Golden Star".
        _filteredBadges = _responseOfGetBadges.Badges
            .Where(badge => badge.Name.ToLower().Contains(filter.ToLower()))
            .ToList();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(_ => RenderAuthorized));
        builder.AddAttribute(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(_ => RenderNotAuthorized));
        builder.CloseComponent();
    }

    private void RenderAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row");

        builder.OpenComponent<MenuBreadcrumb>(12);
        builder.AddComponentParameter(13, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "col-lg-8 p-0");

        builder.OpenComponent<MainContainer>(16);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)RenderSearch);
        builder.CloseComponent();

        // Any() == true is false for both null and empty, so the following branches separate the
        // loading case from the no-results case; a search matching nothing also lands on NoItems.
        if (_filteredBadges?.Any() == true)
        {
            builder.OpenComponent<BadgeList>(18);
            builder.AddComponentParameter(19, "Badges", _filteredBadges);
            builder.CloseComponent();
        }
        else if (_filteredBadges == null)
        {
            builder.OpenElement(20, "p");
            builder.AddAttribute(21, "class", "text-white-50 fst-italic pt-3");
            builder.AddContent(22, Localizer["Loading..."].Value);
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<NoItems>(23);
            builder.AddComponentParameter(24, "Message", Localizer["No badges available"].Value);
            builder.AddComponentParameter(25, "Url", "/home");
            builder.CloseComponent();
        }

        // Closes the col-lg-8 column, then the outer row.
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderSearch(RenderTreeBuilder builder)
    {
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "row");

        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "input-group input-group-sm");
        builder.AddMarkupContent(34, "<span class=\"input-group-text main__text__color border-dark list__filters bg-black\"><i class=\"oi oi-magnifying-glass\"></i></span>");

        builder.OpenElement(35, "input");
        builder.AddAttribute(36, "type", "text");
        builder.AddAttribute(37, "class", "form-control bg-transparent primary__grey text-white-50 list__filters");
        builder.AddAttribute(38, "placeholder", Localizer["Search"].Value);
        // Creating the callback with this as receiver makes Blazor re-render this component after
        // each keystroke's filter runs.
        builder.AddAttribute(39, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, FilterBySearchTerm));
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderNotAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(40, "h5");
        builder.AddAttribute(41, "class", "main__text__color");
        builder.AddContent(42, Localizer["Login to see this page"].Value);
        builder.CloseElement();
    }
}
