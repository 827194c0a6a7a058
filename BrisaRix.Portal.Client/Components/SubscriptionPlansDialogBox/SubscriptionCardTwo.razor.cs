/*
 * Renders the second paid card: an image, a fixed Silver subtitle, the dollar-prefixed Price
 * parameter, and two localized feature lines. The first feature key is the same one the Bronze
 * card uses, but each card has its own localizer type, so the two can be translated separately.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;

public class SubscriptionCardTwo : ComponentBase
{
    [Inject]
    private IStringLocalizer<SubscriptionCardTwo> Localizer { get; set; } = default!;

    /// <summary>
    /// Set by the parent from the second entry of its price list; a value of 0m renders as $0.
    /// </summary>
    [Parameter]
    public decimal Price { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "card-body");
        __builder.AddAttribute(2, "b-ydofb3j859");
        __builder.AddMarkupContent(3, "<img src=\"./img/passion.webp\" class=\"card-img-top\" alt=\"...\" b-ydofb3j859>\n    ");
        __builder.AddMarkupContent(4, "<h6 class=\"card-subtitle py-3\" b-ydofb3j859>Silver</h6>\n    ");
        __builder.OpenElement(5, "h2");
        __builder.AddAttribute(6, "class", "card-title fw-bold py-1");
        __builder.AddAttribute(7, "b-ydofb3j859");
        __builder.AddContent(8, "$");
        // The price is a separate content frame from the "$", so only this frame changes when the
        // amount does.
        __builder.AddContent(9, Price);
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\n    <hr b-ydofb3j859>\n    ");
        __builder.OpenElement(11, "ul");
        __builder.AddAttribute(12, "b-ydofb3j859");
        __builder.OpenElement(13, "li");
        __builder.AddAttribute(14, "class", "card-text");
        __builder.AddAttribute(15, "b-ydofb3j859");
        __builder.AddContent(16, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Full access to Platform and courses"]));
        __builder.CloseElement();
        __builder.AddMarkupContent(17, "\n        ");
        __builder.OpenElement(18, "li");
        __builder.AddAttribute(19, "class", "card-text");
        __builder.AddAttribute(20, "b-ydofb3j859");
        __builder.AddContent(21, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Email support from TI"]));
        __builder.CloseElement();
        // Closes the ul and then the card-body div, in reverse order of opening.
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
