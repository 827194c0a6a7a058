/*
 * Renders a header card with breadcrumb links built from MenuItems, using each item's HrefRoute as
 * the href and its Text as the label. A double caret separator is inserted between consecutive
 * links, but not after the last one. An empty array renders the card with no links.
 */
using BrisaRix.Portal.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

public class MenuBreadcrumb : ComponentBase
{
    private const string CssScope = "b-qr7s26drsb";

    [Parameter] 
    public MenuBreadcrumbViewModel[] MenuItems { get; set; } = Array.Empty<MenuBreadcrumbViewModel>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "card mb-4 mt-12");
        builder.AddAttribute(5, "id", "dashboard-header");
        builder.AddAttribute(6, CssScope);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "card-body bg-transparent");
        builder.AddAttribute(9, CssScope);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "mt-4 main__text__color");
        builder.AddAttribute(12, CssScope);

        // An index loop is used so each step can tell whether it is on the last item; for example,
        // three items produce two separators.
        for (var index = 0; index < MenuItems.Length; index++)
        {
            // Reusing the same sequence numbers on each iteration is fine because each iteration
            // emits the same structure.
            builder.OpenElement(13, "a");
            builder.AddAttribute(14, "href", MenuItems[index].HrefRoute);
            builder.AddAttribute(15, "class", "text-white pd-2 text-decoration-none");
            builder.AddAttribute(16, CssScope);
            builder.AddContent(17, MenuItems[index].Text);
            builder.CloseElement();

            if (index < MenuItems.Length - 1)
            {
                // Raw markup is not scoped automatically, so the scope attribute is written into
                // each tag of the string.
                builder.AddMarkupContent(18,
                    "<span b-qr7s26drsb><i class=\"text-danger oi oi-caret-right\" b-qr7s26drsb></i><i class=\"text-danger oi oi-caret-right pd-2\" b-qr7s26drsb></i></span>");
            }
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
