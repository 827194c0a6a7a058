/*
 * Renders a list of items as a Bootstrap accordion, one collapsible item per element of Items,
 * with a header button filled by TitleTemplate and a body filled by ContentTemplate. Opening and
 * closing are driven only by Bootstrap's data-bs-* attributes, which link each button to its panel
 * by element id and each panel to the outer container, so the component keeps no open or closed
 * state of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

public class Accordion<TItem> : ComponentBase
{
    [Parameter]
    public string AccordionElementId { get; set; } = string.Empty;

    [Parameter]
    public string CssButtonColor { get; set; } = "#1f1f1f";

    [Parameter]
    public string CssBackgroundColor { get; set; } = "#1f1f1f";

    [Parameter]
    public List<TItem> Items { get; set; } = [];

    [Parameter]
    public RenderFragment<TItem> TitleTemplate { get; set; } = default!;

    [Parameter]
    public RenderFragment<TItem> ContentTemplate { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "accordion mb-2");
        // AccordionElementId is used both as this container's id and, through data-bs-parent
        // below, as the group that makes opening one panel close the others, so it should be
        // unique on the page.
        builder.AddAttribute(2, "id", AccordionElementId);
        builder.AddAttribute(3, "b-t61um1zipc");

        // Sequence numbers stay the same on every iteration because Blazor's diff uses them to
        // identify code positions, not items; they must not be derived from index.
        for (var index = 0; index < Items.Count; index++)
        {
            var item = Items[index];
            var headingId = "heading" + index;
            // Example: AccordionElementId "faq" at index 2 gives heading2 and collapsefaq2, and
            // the button below targets #collapsefaq2.
            var collapseId = $"collapse{AccordionElementId}{index}";

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "accordion-item");
            builder.AddAttribute(6, "style", $"background-color: {CssBackgroundColor}");
            builder.AddAttribute(7, "b-t61um1zipc");

            builder.OpenElement(8, "h2");
            builder.AddAttribute(9, "class", "accordion-header");
            builder.AddAttribute(10, "id", headingId);
            builder.AddAttribute(11, "b-t61um1zipc");

            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "class", "accordion-button");
            builder.AddAttribute(14, "style", $"background-color: {CssButtonColor}");
            builder.AddAttribute(15, "type", "button");
            builder.AddAttribute(16, "data-bs-toggle", "collapse");
            builder.AddAttribute(17, "data-bs-target", "#" + collapseId);
            builder.AddAttribute(18, "aria-expanded", "true");
            builder.AddAttribute(19, "aria-controls", collapseId);
            builder.AddAttribute(20, "b-t61um1zipc");
            // TitleTemplate and ContentTemplate default to null, so both must be supplied whenever
            // Items is non-empty, or invoking the delegate throws.
            builder.AddContent(21, TitleTemplate(item));
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(22, "\n            ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "id", collapseId);
            // Panels start closed because the class list has collapse without show; Bootstrap adds
            // show when the matching header button is clicked.
            builder.AddAttribute(25, "class", "accordion-collapse collapse");
            builder.AddAttribute(26, "aria-labelledby", headingId);
            builder.AddAttribute(27, "data-bs-parent", "#" + AccordionElementId);
            builder.AddAttribute(28, "b-t61um1zipc");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "accordion-body");
            builder.AddAttribute(31, "b-t61um1zipc");
            builder.AddContent(32, ContentTemplate(item));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
