using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// A border spinner component.
/// </summary>
public class BorderSpinner : ComponentBase
{
    /// <summary>
    /// Builds the small border spinner.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The small variant keeps the spinner sized to fit inline inside cards.
        builder.AddMarkupContent(0, "<div class=\"spinner-border spinner-border-sm\"></div>");
    }
}
