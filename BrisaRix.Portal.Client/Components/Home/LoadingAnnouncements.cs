using BrisaRix.Portal.Client.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Home;

/// <summary>
/// A static placeholder for one announcement, with a short bar for the heading and a wider bar for
/// the title; it has no parameters and no state.
/// </summary>
public class LoadingAnnouncements : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "col-sm mb-4");

        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "d-flex flex-column secondary__grey rounded p-3");

        __builder.OpenElement(4, "h6");
        __builder.AddAttribute(5, "class", "card-text");
        // Render the first SkeletonFigure component
        __builder.OpenComponent<SkeletonFigure>(6);
        __builder.AddAttribute(7, "WidthCss", "10%");
        __builder.CloseComponent(); // Close the first component tag
        __builder.CloseElement(); // Close the h6 tag

        __builder.AddMarkupContent(8, "\n        ");

        __builder.OpenElement(9, "p");
        // The tooltip data attributes match the loaded announcement row, so swapping in the real
        // row keeps the same markup.
        __builder.AddAttribute(10, "class", "card-title text-truncate");
        __builder.AddAttribute(11, "data-toggle", "tooltip");
        __builder.AddAttribute(12, "data-placement", "top");
        // Render the second SkeletonFigure component
        __builder.OpenComponent<SkeletonFigure>(13);
        __builder.AddAttribute(14, "WidthCss", "30%");
        __builder.CloseComponent(); // Close the second component tag
        __builder.CloseElement(); // Close the p tag

        __builder.CloseElement(); // Close the inner div tag
        __builder.CloseElement(); // Close the outer div tag
    }
}
