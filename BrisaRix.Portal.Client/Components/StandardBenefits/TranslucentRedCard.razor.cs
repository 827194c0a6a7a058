/*
 * Renders one benefit as a card: a div holding a title paragraph and a description paragraph taken
 * from the given StandardBenefitsInformation.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.StandardBenefits;

public class TranslucentRedCard : ComponentBase
{
    private const string CssScope = "b-dia2qigcyz";

    [Parameter]
    public required StandardBenefitsInformation BenefitsInformation { get; set; }

    /// <summary>
    /// Every element carries the CssScope attribute, so the component's isolated styles for
    /// red-card, card-title and card-description match it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "red-card text-common");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "p");
        builder.AddAttribute(4, "class", "card-title");
        builder.AddAttribute(5, CssScope);
        // The Title and Description values are added as text content, so the renderer encodes them
        // rather than treating them as markup.
        builder.AddContent(6, BenefitsInformation.Title);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\n    ");

        builder.OpenElement(8, "p");
        builder.AddAttribute(9, "class", "card-description");
        builder.AddAttribute(10, CssScope);
        builder.AddContent(11, BenefitsInformation.Description);
        builder.CloseElement();

        builder.CloseElement();
    }
}
