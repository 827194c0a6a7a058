/*
 * Renders one tool card from AiToolInformation inside a div with class card: an icon image whose
 * src is IconPath, then the title and description as paragraphs. AIFunctionSection creates one of
 * these for each tool entry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.AI;


public class BlueCard : ComponentBase
{
    [Parameter]
    public required AIToolsFunction AiToolInformation { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "icon");
        // The img carries the icon class as well as its wrapper div, so any styling for icon
        // applies to both.
        builder.OpenElement(4, "img");
        builder.AddAttribute(5, "src", AiToolInformation.IconPath);
        builder.AddAttribute(6, "class", "icon");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(7, "p");
        builder.AddAttribute(8, "class", "card-tittle");
        builder.AddContent(9, AiToolInformation.Title);
        builder.CloseElement();

        builder.OpenElement(10, "p");
        builder.AddAttribute(11, "class", "card-description");
        builder.AddContent(12, AiToolInformation.Description);
        builder.CloseElement();

        builder.CloseElement();
    }
}
