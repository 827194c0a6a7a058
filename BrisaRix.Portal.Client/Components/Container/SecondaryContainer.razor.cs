/*
 * Takes `ChildContent` from `MainContainer` and overrides only the render tree, wrapping the
 * content in a shadowed secondary-colour card instead.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Container;

public class SecondaryContainer : MainContainer
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card card-body secondary__grey shadow");
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}
