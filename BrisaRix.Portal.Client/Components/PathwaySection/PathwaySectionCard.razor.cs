/*
 * Renders one pathway card showing Data's title and description. A click anywhere on the card
 * navigates to Data.Link through the NavigationManager.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;

namespace BrisaRix.Portal.Client.Components.PathwaySection
{
    public class PathwaySectionCard : ComponentBase
    {
        private const string CssScope = "b-uekndfnrew";

        [Inject]
        NavigationManager? Navigation { get; set; }
        [Parameter]
        public required PathwaySectionInfromation Data { get; set; }

        /// <summary>
        /// Uses Data.Link as given, so it must be a route or URL that NavigateTo accepts.
        /// </summary>
        private void NavigateToPage()
        {
            Navigation!.NavigateTo(Data.Link);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pathway-section-card text-common");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToPage));
            builder.AddAttribute(3, CssScope);

            builder.OpenElement(4, "p");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddAttribute(6, CssScope);
            builder.AddContent(7, Data.Title);
            builder.CloseElement();

            builder.AddMarkupContent(8, "\n    ");

            builder.OpenElement(9, "p");
            builder.AddAttribute(10, "class", "card-description");
            builder.AddAttribute(11, CssScope);
            builder.AddContent(12, Data.Description);
            builder.CloseElement();

            builder.CloseElement();
        }

        }
}
