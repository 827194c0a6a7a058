/*
 * Shows a percentage as an animated, striped progress bar inside a MainContainer, followed by the
 * same number as text with a localized "Completed" label. Value is used unchanged for the bar
 * width and aria-valuenow, so Value 40 gives the style "width: 40%" and the text "40%".
 */
using BrisaRix.Portal.Client.Components.Container;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Programs
{
    public class ProgramProgress : ComponentBase
    {
        private const string CssScope = "b-jbbnew8km3";

        [Inject] private IStringLocalizer<ProgramProgress> Localizer { get; set; }
        /// <summary>
        /// Treated as a percentage within the fixed aria range of 0 to 100, and written out
        /// unchanged in every place it appears.
        /// </summary>
        [Parameter] public int Value { get; set; }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MainContainer>(0);
            // The bar and the label are built in a fragment that MainContainer renders as its
            // ChildContent.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildProgress);
            builder.CloseComponent();
        }

        private void BuildProgress(RenderTreeBuilder progress)
        {
            progress.OpenElement(2, "div");
            progress.AddAttribute(3, "class", "progress");
            progress.AddAttribute(4, CssScope);
            progress.OpenElement(5, "div");
            progress.AddAttribute(6, "class", "progress-bar bg-danger progress-bar-striped progress-bar-animated");
            progress.AddAttribute(7, "role", "progressbar");
            progress.AddAttribute(8, "style", "width: " + Value + "%");
            progress.AddAttribute(9, "aria-valuenow", Value);
            progress.AddAttribute(10, "aria-valuemin", "0");
            progress.AddAttribute(11, "aria-valuemax", "100");
            progress.AddAttribute(12, CssScope);
            progress.CloseElement();
            progress.CloseElement();

            progress.AddMarkupContent(13, "\n    ");
            progress.OpenElement(14, "p");
            progress.AddAttribute(15, "class", "completed");
            progress.AddAttribute(16, CssScope);
            progress.OpenElement(17, "span");
            progress.AddAttribute(18, "class", "me-2");
            progress.AddAttribute(19, CssScope);
            // The number and the % sign are two adjacent content frames inside one span, so they
            // render with no space between them, such as "75%".
            progress.AddContent(20, Value);
            progress.AddContent(21, "%");
            progress.CloseElement();
            // The localized label follows the span directly. The span's me-2 class supplies the
            // gap between the number and the label.
            progress.AddContent(22, Localizer["Completed"].Value);
            progress.CloseElement();
        }
    }
}
