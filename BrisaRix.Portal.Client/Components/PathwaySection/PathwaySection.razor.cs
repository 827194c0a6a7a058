/*
 * Renders a career-path section with a localized title and description paragraph, followed by one
 * PathwaySectionCard per entry in pathwayInformation. Each entry carries localized text and a
 * client route. AddParagraph writes the two paragraphs, and the card markup comes from
 * PathwaySectionCard.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.PathwaySection
{
    public class PathwaySection : ComponentBase
    {
        private const string CssScope = "b-c4umg0w0to";

        [Inject]
        protected IStringLocalizer<PathwaySection>? Localizer { get; set; }

        #region Inject
        [Inject]
        private IConfigurationSettingsProvider SettingsProvider { get; init; } = default!;
        #endregion

        /// <summary>
        /// Expression-bodied, so each access builds a new two-item list, and the localized strings
        /// follow the current culture on every render.
        /// </summary>
        private List<PathwaySectionInfromation> pathwayInformation => new List<PathwaySectionInfromation>()
        {
            new PathwaySectionInfromation
            {
                Title = Localizer!["Cybersecurity Analyst"],
                Description = Localizer!["Protect networks and information systems."],
                Link = ClientRouting.CyberSecurityAnalystPathway
            },
            new PathwaySectionInfromation
            {
                Title = Localizer!["Penetration Tester"],
                Description = Localizer!["Identify and exploit vulnerabilities in systems."],
                Link = ClientRouting.PenetrationTestingPathway
            }
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "row");
            builder.AddAttribute(1, "class", "section-container");
            builder.AddAttribute(2, CssScope);

            // AddParagraph uses four sequence numbers per call, so the next number is this one
            // plus 4: 3 leads to 7, and 8 leads to 12.
            AddParagraph(builder, 3, "pathway-section-title", Localizer!["Choose Your Career Path"]);
            builder.AddMarkupContent(7, "\n    ");
            AddParagraph(builder, 8, "pathway-section-description", Localizer!["We offer two specialized pathways to meet your career aspirations: "]);
            builder.AddMarkupContent(12, "\n    ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "pathway-section-cards");
            builder.AddAttribute(15, CssScope);
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "row justify-content-center");
            builder.AddAttribute(18, CssScope);

            // All cards share sequences 19–23 because the loop emits the same positions for each
            // card.
            foreach (var card in pathwayInformation)
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "col-lg-12 col-md-12 col-sm-12 mb-4 d-flex justify-content-center align-items-stretch");
                builder.AddAttribute(21, CssScope);
                builder.OpenComponent<PathwaySectionCard>(22);
                builder.AddComponentParameter(23, "Data", card);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Uses sequence through sequence+3 for the element, its class, the scope attribute and the
        /// text.
        /// </summary>
        private static void AddParagraph(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            builder.OpenElement(sequence, "p");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, CssScope);
            builder.AddContent(sequence + 3, text);
            builder.CloseElement();
        }
    }
}
