/*
 * Renders one labelled detail as an h6 holding an icon element with the given IconClass, a space,
 * and the caller's ChildContent; JobInfo uses it for each column of its detail row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Job;

public partial class JobInfoColumn : ComponentBase
{
    #region Params

    [Parameter] public RenderFragment ChildContent { get; set; } = default!;
    [Parameter] public string IconClass { get; set; } = string.Empty;

    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-items-center");
        builder.OpenElement(3, "h6");
        builder.AddAttribute(4, "class", "main__text__color job_details_icon_text");
        builder.OpenElement(6, "i");
        // IconClass defaults to an empty string, which gives an icon element with an empty class.
        builder.AddAttribute(7, "class", IconClass);
        builder.CloseElement();
        builder.AddMarkupContent(9, " ");
        builder.AddContent(10, ChildContent);
        builder.CloseElement();
        builder.CloseElement();
    }
}
