/*
 * Renders the first paid card: an image, a fixed Bronze subtitle, the price from the Price
 * parameter, and one localized feature line. The parent supplies Price on each render, so a
 * changed amount shows up on the next diff.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;

public class SubscriptionCardOne : ComponentBase
{
    [Inject]
    private IStringLocalizer<SubscriptionCardOne> Localizer { get; set; } = default!;

    /// <summary>
    /// Written right after a separate "$" text node, using the decimal's current-culture text, so
    /// 19.99m shows as $19.99.
    /// </summary>
    [Parameter]
    public decimal Price { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "card-body");
        __builder.AddAttribute(2, "b-cqzdj5sgya");
        __builder.AddMarkupContent(3, "<img src=\"./img/our-instructors-do-what-they-preach.webp\" class=\"card-img-top\" alt=\"...\" b-cqzdj5sgya>\n    ");
        // Unlike the price and the feature text, this subtitle is literal markup and does not go
        // through the localizer.
        __builder.AddMarkupContent(4, "<h6 class=\"card-subtitle py-3\" b-cqzdj5sgya>Bronze</h6>\n    ");
        __builder.OpenElement(5, "h2");
        __builder.AddAttribute(6, "class", "card-title fw-bold py-1");
        __builder.AddAttribute(7, "b-cqzdj5sgya");
        __builder.AddContent(8, "$");
        __builder.AddContent(9, Price);
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\n    <hr b-cqzdj5sgya>\n    ");
        __builder.OpenElement(11, "ul");
        __builder.AddAttribute(12, "b-cqzdj5sgya");
        __builder.OpenElement(13, "li");
        __builder.AddAttribute(14, "class", "card-text");
        __builder.AddAttribute(15, "b-cqzdj5sgya");
        __builder.AddContent(16, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Full access to Platform and courses"]));
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
