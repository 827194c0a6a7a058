/*
 * Renders an empty-state block. It shows a fixed placeholder image, the Message parameter as a
 * heading, and a button-styled link to Url labelled with the localized "Discover more" text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components;

public class NoItems : ComponentBase
{
    private const string CssScope = "b-7eop2zvyiv";

    [Inject]
    private IStringLocalizer<NoItems> Localizer { get; set; } = null!;

    [Parameter]
    public string Message { get; set; } = null!;
        
    [Parameter]
    public string Url { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "image-container");
        builder.AddAttribute(2, CssScope);
        // Raw markup is not scoped automatically, so the scope attribute is included in the img
        // tag itself.
        builder.AddMarkupContent(3, "<img class=\"no-item-img my-3\" src=\"./img/no-item-image.png\" b-7eop2zvyiv>");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", " d-flex justify-content-center");
        builder.AddAttribute(6, CssScope);

        builder.OpenElement(7, "h5");
        builder.AddAttribute(8, "class", "img-text");
        builder.AddAttribute(9, CssScope);
        builder.AddContent(10, Message);
        builder.CloseElement();

        builder.OpenElement(12, "a");
        // Url is written into the href as given.
        builder.AddAttribute(13, "href", Url);
        builder.AddAttribute(14, "class", "img-button btn btn-outline-danger main__text__color portal-btn");
        builder.AddAttribute(15, CssScope);
        // If no translation is found, the localizer's default behavior returns the key text
        // itself.
        builder.AddContent(16, Localizer["Discover more"].Value);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
