/*
 * Lays badges out in a grid row, four columns per row by default and six on large screens. Each
 * badge is wrapped in a column that holds one BadgeCard.
 */
using BrisaRix.Portal.Shared.Responses.BadgesController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Badges;

public class BadgeList : ComponentBase
{
    /// <summary>
    /// Defaults to an empty list, so if the parameter is not supplied the row renders with no
    /// columns.
    /// </summary>
    [Parameter] public IEnumerable<ResponseOfGetBadges.Badge> Badges { get; set; } = new List<ResponseOfGetBadges.Badge>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", " row row-cols-4 row-cols-lg-6 gx-3 mb-1");

        foreach (var badge in Badges)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col mb-3");
            builder.OpenComponent<BadgeCard>(4);
            builder.AddComponentParameter(5, nameof(BadgeCard.Badge), badge);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
