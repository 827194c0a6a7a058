/*
 * Renders the third paid card: an image, a fixed Gold subtitle, the Price parameter prefixed by a
 * dollar sign, and three localized feature lines in one list. Each feature line is its own li with
 * matching open and close calls, and the whitespace markup between them keeps the spacing of the
 * surrounding HTML.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;

public class SubscriptionCardThree : ComponentBase
{
    [Inject]
    private IStringLocalizer<SubscriptionCardThree> Localizer { get; set; } = default!;

    /// <summary>
    /// Shown as "$" followed by the decimal's current-culture text; for example 49.5m gives $49.5,
    /// because a decimal keeps the scale it was built with.
    /// </summary>
    [Parameter]
    public decimal Price { get; set; }

    /// <summary>
    /// Sequence numbers run from 0 to 26 in source order, and each must stay constant for its call
    /// so the renderer can match frames across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "card-body");
        __builder.AddAttribute(2, "b-etk8vtsbiu");
        __builder.AddMarkupContent(3, "<img src=\"./img/apprenticeships.webp\" class=\"card-img-top\" alt=\"...\" b-etk8vtsbiu>\n    ");
        __builder.AddMarkupContent(4, "<h6 class=\"card-subtitle py-3\" b-etk8vtsbiu>Gold</h6>\n    ");
        __builder.OpenElement(5, "h2");
        __builder.AddAttribute(6, "class", "card-title fw-bold py-1");
        __builder.AddAttribute(7, "b-etk8vtsbiu");
        __builder.AddContent(8, "$");
        __builder.AddContent(9, Price);
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\n    <hr b-etk8vtsbiu>\n    ");
        __builder.OpenElement(11, "ul");
        __builder.AddAttribute(12, "b-etk8vtsbiu");
        __builder.OpenElement(13, "li");
        __builder.AddAttribute(14, "class", "card-text");
        __builder.AddAttribute(15, "b-etk8vtsbiu");
        __builder.AddContent(16, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Unlimited access to Platform and Courses"]));
        __builder.CloseElement();
        __builder.AddMarkupContent(17, "\n        ");
        __builder.OpenElement(18, "li");
        __builder.AddAttribute(19, "class", "card-text");
        __builder.AddAttribute(20, "b-etk8vtsbiu");
        __builder.AddContent(21, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Email support from TI"]));
        __builder.CloseElement();
        __builder.AddMarkupContent(22, "\n        ");
        __builder.OpenElement(23, "li");
        __builder.AddAttribute(24, "class", "card-text");
        __builder.AddAttribute(25, "b-etk8vtsbiu");
        __builder.AddContent(26, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["2 hours of 1 o 1 session with TI"]));
        __builder.CloseElement();
        // The first close ends the ul and the second ends the card-body div opened at the top;
        // removing either leaves the tree unbalanced.
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
