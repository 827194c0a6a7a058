/*
 * Renders one step of a slide-by-slide tooltip walkthrough: a localized title and text chosen from
 * Id, a "position / total" counter, and Back and Next buttons. The component never changes
 * Position itself. The buttons only raise OnPrevious and OnNext, and the parent is expected to
 * pass the new Position back in, which re-renders the step.
 */
using BrisaRix.Portal.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.NavMenu
{
    public class WizardTooltip : ComponentBase
    {
        private const string CssScope = "b-kg4av52gq9";

        [Parameter]
        public string? Id { get; set; }
        [Parameter]
        public int Position { get; set; }
        [Parameter]
        public int NumberOfSlides { get; set; }
        [Parameter]
        public EventCallback OnNext { get; set; }
        [Parameter]
        public EventCallback OnPrevious { get; set; }

        [Inject]
        private IStringLocalizer<WizardTooltip> Localizer { get; set; } = default!;


        /// <summary>
        /// Recomputed from Id on every parameter set, so the text follows Id changes.
        /// </summary>
        private string Title = string.Empty;
        private string Text = string.Empty;

        /// <summary>
        /// Each key is the English text and is looked up through the localizer. An unknown or null
        /// Id blanks both fields.
        /// </summary>
        protected override void OnParametersSet()
        {
            switch (Id)
            {
                case "Live Events":
                    Title = Localizer!["Live Online"];
                    Text = Localizer!["Participate in interactive, expert-led sessions that combine practical and theoretical learning and real-time simulations."];
                    break;
                case "Capture The Flag":
                    Title = Localizer!["Capture the Flag"];
                    Text = Localizer!["Explore the world and enhance your cybersecurity skills through practical exercises and challenges."];
                    break;
                    case "Pathways":
                    Title = Localizer!["Pathways"];
                    Text = Localizer!["Follow learning journeys tailored for aspiring Cybersecurity Analysts and Penetration Testers, ensuring job readiness."];
                    break;
                default:
                    Title = string.Empty;
                    Text = string.Empty;
                    break;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "position-relative pt-2 ps-2");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "h5");
            builder.AddAttribute(4, "class", "fw-bold");
            builder.AddAttribute(5, CssScope);
            builder.AddContent(6, Title);
            builder.CloseElement();

            builder.AddMarkupContent(7, "\n    ");

            builder.OpenElement(8, "span");
            builder.AddAttribute(9, CssScope);
            builder.AddContent(10, Text);
            builder.CloseElement();

            builder.AddMarkupContent(11, "\n    ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row mt-4");
            builder.AddAttribute(14, CssScope);

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col-md-4");
            builder.AddAttribute(17, CssScope);
            builder.OpenElement(18, "span");
            builder.AddAttribute(19, CssScope);
            // Position is treated as 1-based. Example: 2 of 3 renders "2 / 3".
            builder.AddContent(20, Position);
            builder.AddContent(21, " / ");
            builder.AddContent(22, NumberOfSlides);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(23, "\n        ");

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-md-8 d-flex flex-row justify-content-evenly");
            builder.AddAttribute(26, CssScope);

            builder.OpenElement(27, "button");
            // Back is hidden with the collapse class on the first slide. Example: Position 1 hides
            // it, and Position 2 shows it.
            builder.AddAttribute(28, "class", "btn-tooltip prev " + (Position > 1 ? "" : "collapse"));
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPrevious));
            builder.AddAttribute(30, CssScope);
            builder.AddContent(31, " Back");
            builder.CloseElement();

            builder.AddMarkupContent(32, "\n            ");

            builder.OpenElement(33, "button");
            builder.AddAttribute(34, "class", "btn-tooltip next");
            builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNext));
            builder.AddAttribute(36, CssScope);
            // On the last slide the button reads Finish. It still raises OnNext, so the parent
            // decides what finishing does.
            builder.AddContent(37, Position == NumberOfSlides ? Localizer["Finish"] : Localizer["Next"]);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
