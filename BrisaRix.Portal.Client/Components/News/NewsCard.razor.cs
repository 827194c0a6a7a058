/*
 * Renders a news article as a Card wrapped in a link that opens Article.Link in a new tab. The
 * card body shows a badge with the publication date, the title, and the source. BuildBody supplies
 * the Card's Body fragment, and OpenScopedElement opens each styled element.
 */
using BrisaRix.Portal.Client.ViewModels.News;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.News
{
    public class NewsCard : ComponentBase
    {
        private const string CssScope = "b-vtkugxl8du";
        private const string LineBreak = "\n                            ";

        [Inject]
        private IStringLocalizer<NewsCard> Localizer { get; init; } = default!;
        [Parameter]
        public NewsViewModel Article { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "class", "main__text__color fw-semibold");
            builder.AddAttribute(2, "href", Article.Link);
            builder.AddAttribute(3, "target", "_blank");
            builder.AddAttribute(4, CssScope);
            builder.OpenComponent<Card>(5);
            builder.AddComponentParameter(6, "Classes", "h-100 w-100 d-flex flex-column primary__grey");
            // Passes BuildBody as the Body render fragment, which the Card runs with its own
            // builder.
            builder.AddAttribute(7, "Body", (RenderFragment)BuildBody);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildBody(RenderTreeBuilder builder)
        {
            // Each OpenScopedElement call uses three sequence numbers, so these calls step by 3.
            // Example: 12 uses 12–14, and the content then starts at 15.
            OpenScopedElement(builder, 0, "div", "card-body p-0 m-0 w-100 border-0 d-flex flex-column");
            OpenScopedElement(builder, 3, "div", "w-100 p-3 d-flex flex-column justify-content-between");
            OpenScopedElement(builder, 6, "div", "mb-2");
            OpenScopedElement(builder, 9, "div", "w-100 dotted-inline");

            OpenScopedElement(builder, 12, "p", "main__text__color badge bg-danger p-1 mb-2");
            builder.AddContent(15, Localizer["Published on"]);
            builder.AddContent(16, " ");
            // The long date format follows the current culture.
            builder.AddContent(17, Article.PubDate.ToLongDateString());
            builder.CloseElement();

            builder.AddMarkupContent(18, LineBreak);

            OpenScopedElement(builder, 19, "p", "main__text__color fw-bold");
            builder.AddContent(22, Article.Title);
            builder.CloseElement();

            builder.AddMarkupContent(23, LineBreak);

            OpenScopedElement(builder, 24, "small", "mt-2");
            OpenScopedElement(builder, 27, "span", "text-danger");
            builder.AddContent(30, Localizer["Source"]);
            builder.AddContent(31, ":");
            builder.CloseElement();
            builder.AddContent(32, " ");
            builder.AddContent(33, Article.Source);
            builder.CloseElement();

            // These close the four divs opened at the top, innermost first.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Opens an element and uses sequence, sequence+1 and sequence+2 for the element, its class
        /// and the scope attribute; the caller must close it.
        /// </summary>
        private static void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName, string cssClass)
        {
            builder.OpenElement(sequence, elementName);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, CssScope);
        }
    }
}
