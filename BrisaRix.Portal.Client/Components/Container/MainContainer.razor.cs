/*
 * Renders one card `div` with fixed layout and colour classes around whatever `ChildContent` the
 * parent passes in. The tree is built in code, and `SecondaryContainer` inherits the
 * `ChildContent` parameter from this class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Container
{
    public class MainContainer : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card card-body primary__grey mb-3 w-100 border-0 main-container-component");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }
}
