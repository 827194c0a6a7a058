/*
 * Renders a checkbox input paired with a label that works as a toggle button, and reports each
 * change to the parent through OnChange together with IntId. The input and the label share one id
 * from ComputedId, so clicking the label toggles the input. CheckedAsync records the new state,
 * and the next render adds a "checked" class to the label.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Client.Components.Programs;

public class CheckBoxToggleButton : ComponentBase
{
    private const string CssScope = "b-c09xilodgm";

    [Parameter]
    public string Text { get; set; } = string.Empty;

    [Parameter]
    public string Classes { get; set; } = string.Empty;

    [Parameter]
    public int? IntId { get; set; }

    [Parameter]
    public string StringId { get; set; } = string.Empty;

    /// <summary>
    /// Prefers IntId when it has a value: IntId 7 gives "btn-check7", otherwise StringId "abc"
    /// gives "btn-checkabc". Two buttons on one page with the same value would point their labels
    /// at the same input.
    /// </summary>
    private string ComputedId
    {
        get
        {
            if (IntId.HasValue)
            {
                return $"btn-check{IntId}";
            }

            return $"btn-check{StringId}";
        }
    }

    [Parameter]
    public EventCallback<(ChangeEventArgs args, int? id)> OnChange { get; set; }

    private bool _checked;
    private async Task CheckedAsync(ChangeEventArgs e)
    {
        // The cast assumes the change event carries a boolean value. The callback receives IntId
        // only, so a button identified by StringId reports a null id.
        _checked = (bool)e.Value!;
        await OnChange.InvokeAsync((e, IntId));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "checkbox");
        builder.AddAttribute(2, "class", "btn-check");
        builder.AddAttribute(3, "id", ComputedId);
        builder.AddAttribute(4, "autocomplete", "off");
        // Wraps CheckedAsync as the input's change handler, so _checked is updated before the
        // parent's OnChange runs.
        builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CheckedAsync));
        builder.AddAttribute(6, CssScope);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\n");

        builder.OpenElement(8, "label");
        // With Classes "btn" this yields "btn checked" when checked and "btn " otherwise.
        builder.AddAttribute(9, "class", Classes + " " + (_checked ? "checked" : ""));
        builder.AddAttribute(10, "for", ComputedId);
        builder.AddAttribute(11, CssScope);
        builder.AddContent(12, Text);
        builder.CloseElement();
    }
}
