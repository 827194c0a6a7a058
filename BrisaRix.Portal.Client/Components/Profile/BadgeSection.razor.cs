/*
 * Renders a profile section listing the badges a user has been awarded. Each time parameters are
 * set, it fetches all badges for UserSubject over HTTP and keeps only the awarded ones. The render
 * tree then shows one of three states: a BadgeList when any remain, a loading message while the
 * filtered list is still null, or an empty-state box. A failed request is only written to the
 * console and leaves the fields as they were, so a failure on first load keeps showing the loading
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BrisaRix.Portal.Client.Components.Badges;
using BrisaRix.Portal.Shared.Responses.BadgesController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Profile;

public class BadgeSection : ComponentBase
{
    /// <summary>
    /// Added without a value to each hand-built element below, so style rules keyed on this
    /// attribute apply to them.
    /// </summary>
    private const string ScopeAttribute = "b-ck911777vf";

    [Inject] private IStringLocalizer<BadgeSection> Localizer { get; set; } = default!;

    [Inject] private HttpClient HttpClient { get; init; } = default!;

    [Parameter] public string UserSubject { get; set; } = "";

    private ResponseOfGetBadges _responseOfGetBadges = ResponseOfGetBadges.Empty;
    /// <summary>
    /// Null means not loaded yet and empty means loaded with nothing awarded; BuildRenderTree
    /// relies on telling these apart.
    /// </summary>
    private List<ResponseOfGetBadges.Badge>? _filteredBadges;
    
    protected override async Task OnParametersSetAsync()
    {
        try
        {
            var b = await HttpClient.GetFromJsonAsync<ResponseOfGetBadges>(
                ApiRouting.BadgesControllerRoutes.GetAllBadges(UserSubject));
            _responseOfGetBadges = b!;
            // For example, 5 returned badges of which 2 were awarded gives a list of 2.
            _filteredBadges = _responseOfGetBadges.Badges.Where(badge => badge.WasAwarded).ToList();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position, and each branch uses its own range (6–7,
        // 8–11, 12–18) so the renderer can diff them.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, ScopeAttribute);

        builder.OpenElement(2, "h2");
        builder.AddAttribute(3, "class", "main__text__color mt-4 mb-4 column__titles");
        builder.AddAttribute(4, ScopeAttribute);
        builder.AddContent(5, Localizer["Badges awarded"].Value);
        builder.CloseElement();

        // This is false for null as well as for an empty list, so null falls through to the next
        // check.
        if (_filteredBadges?.Any() == true)
        {
            builder.OpenComponent<BadgeList>(6);
            builder.AddComponentParameter(7, "Badges", _filteredBadges);
            builder.CloseComponent();
        }
        else if (_filteredBadges == null)
        {
            builder.OpenElement(8, "p");
            builder.AddAttribute(9, "class", "text-white-50 fst-italic pt-3");
            builder.AddAttribute(10, ScopeAttribute);
            builder.AddContent(11, Localizer["Loading..."].Value);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row m-0 p-3 mb-3 rounded primary__grey");
            builder.AddAttribute(14, ScopeAttribute);
            builder.OpenElement(15, "p");
            builder.AddAttribute(16, "class", "main__text__color");
            builder.AddAttribute(17, ScopeAttribute);
            builder.AddContent(18, Localizer["No badges awarded."].Value);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
