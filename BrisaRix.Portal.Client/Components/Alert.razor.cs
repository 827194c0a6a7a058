/*
 * Renders a Bootstrap alert box whose heading holds a Font Awesome icon followed by the message
 * text. AlertClass and IconClass are inserted into class lists, so they should be class names such
 * as alert-danger or fa-info.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// The Alert class.
/// Used to create a Bootstrap-compatible alert with an icon and a message.
/// </summary>
public class Alert : ComponentBase
{
    [Parameter]
    public string AlertClass { get; set; } = "alert-primary";

    [Parameter]
    public string IconClass { get; set; } = "fa-exclamation";

    [Parameter]
    public string Message { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"alert {AlertClass} m-3");
        builder.AddAttribute(2, "role", "alert");

        builder.OpenElement(3, "h6");
        builder.AddAttribute(4, "class", "alert-heading");

        builder.OpenElement(5, "i");
        builder.AddAttribute(6, "class", $"fas {IconClass} me-2");
        builder.CloseElement();

        // Message is added as text content, so any markup inside it is shown literally rather than
        // parsed.
        builder.AddContent(7, Message);
        builder.CloseElement();

        builder.CloseElement();
    }
}
