/*
 * Renders a Bootstrap card with an image at the top and caller-supplied body content below it.
 * Classes is placed in front of the card's own class list, and the image's onerror handler
 * switches to a default image when ImageSrc fails to load.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

public class Card : ComponentBase
{
    private const string DefaultImageRoute = "/img/program-default-image.png";

    [Parameter]
    public string Classes { get; set; }

    [Parameter]
    public string ImageSrc { get; set; }

    [Parameter]
    public string ImageAlt { get; set; }

    [Parameter]
    public RenderFragment Body { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"{Classes} card rounded pb-4 align-items-center overflow-hidden");
        builder.AddAttribute(2, "b-rpx4m8cm8t");

        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "class", "card-img-top");
        // The handler is a plain string, so it is emitted as an inline JavaScript attribute that
        // runs in the browser rather than as a Blazor event callback.
        builder.AddAttribute(5, "onerror", $"this.src='{DefaultImageRoute}';");
        builder.AddAttribute(6, "src", ImageSrc);
        builder.AddAttribute(7, "style", "max-height: 20vh");
        builder.AddAttribute(8, "alt", ImageAlt);
        builder.AddAttribute(9, "b-rpx4m8cm8t");
        builder.CloseElement();

        builder.AddMarkupContent(10, "\n    ");
        builder.AddContent(11, Body);

        builder.CloseElement();
    }
}
