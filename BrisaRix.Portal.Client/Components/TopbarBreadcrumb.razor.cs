using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// Represents a breadcrumb component for the top bar.
/// </summary>
public class TopbarBreadcrumb : ComponentBase
{
    /// <summary>
    /// Gets or sets the name of the page.
    /// </summary>
    [Parameter]
    public string? PageName { get; set; }

    /// <summary>
    /// Gets or sets the URL of the page.
    /// </summary>
    [Parameter]
    public string? PageUrl { get; set; }

    /// <summary>
    /// Builds the link to the page followed by a divider.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The anchor and divider are wrapped together so each breadcrumb item ends with a divider.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-items-center topbar-breadcrumb ms-3");
        builder.OpenElement(2, "a");
        // A null URL or name renders the link with no target or no text.
        builder.AddAttribute(3, "href", PageUrl);
        builder.AddAttribute(4, "class", "home-link");
        builder.AddContent(5, PageName);
        builder.CloseElement();
        builder.AddMarkupContent(6, "<div class=\"divider\"></div>");
        builder.CloseElement();
    }
}
