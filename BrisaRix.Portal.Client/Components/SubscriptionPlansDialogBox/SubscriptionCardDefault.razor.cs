/*
 * Renders the free-tier card as a fixed block: an image, a localized subtitle and title, a rule,
 * and a one-item localized feature list. It takes no parameters, so every render produces the same
 * tree apart from the text the localizer returns for the current culture.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;

public class SubscriptionCardDefault : ComponentBase
{
    /// <summary>
    /// Keyed by this component's own type, so the three lookups below read this card's resources,
    /// not those of the plan dialog.
    /// </summary>
    [Inject]
    private IStringLocalizer<SubscriptionCardDefault> Localizer { get; set; } = default!;

    /// <summary>
    /// Each Open call is matched by a Close call. The literal sequence numbers stay fixed so the
    /// renderer's diff can pair frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "card-body");
        __builder.AddAttribute(2, "b-7i4pqlkdgz");
        __builder.AddMarkupContent(3, "<img src=\"./img/bootcamp.webp\" class=\"card-img-top\" alt=\"...\" b-7i4pqlkdgz>\n    ");
        __builder.OpenElement(4, "h6");
        __builder.AddAttribute(5, "class", "card-subtitle py-3");
        __builder.AddAttribute(6, "b-7i4pqlkdgz");
        __builder.AddContent(7, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Rookie"]));
        __builder.CloseElement();
        __builder.AddMarkupContent(8, "\n    ");
        __builder.OpenElement(9, "h2");
        __builder.AddAttribute(10, "class", "card-title fw-bold");
        __builder.AddAttribute(11, "b-7i4pqlkdgz");
        __builder.AddContent(12, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Free"]));
        __builder.CloseElement();
        __builder.AddMarkupContent(13, "\n    <hr b-7i4pqlkdgz>\n    ");
        __builder.OpenElement(14, "ul");
        __builder.AddAttribute(15, "b-7i4pqlkdgz");
        __builder.OpenElement(16, "li");
        __builder.AddAttribute(17, "class", "card-text");
        __builder.AddAttribute(18, "b-7i4pqlkdgz");
        __builder.AddContent(19, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Localizer["Limited access to Platform and Courses"]));
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
