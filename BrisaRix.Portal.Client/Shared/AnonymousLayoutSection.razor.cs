/*
 * Builds the page shell for visitors who are not signed in. It has a sidebar with a logo link to
 * /home and the anonymous navigation menu. Beside it sits a main column whose top row holds a
 * culture selector and a sign-in link, above the page's own content. The render tree is written by
 * hand, so every Open call needs its matching Close in the same order, and sequence numbers must
 * keep increasing.
 */
using BrisaRix.Portal.Client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Shared
{
    public class AnonymousLayoutSection : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every element, including inside the raw image markup,
        /// so that styles scoped to this component can select them; any new element needs it too.
        /// </summary>
        private const string ScopeId = "b-gryemk9u43";

        [Parameter]
        public RenderFragment? Body { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page main__background min-vh-100");
            builder.AddAttribute(2, ScopeId);

            // Sidebar: logo and navigation menu
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, ScopeId);
            builder.OpenElement(5, "a");
            builder.AddAttribute(6, "class", "navbar-brand");
            builder.AddAttribute(7, "href", "/home");
            builder.AddAttribute(8, ScopeId);
            // The image is emitted as raw markup rather than through OpenElement, so the scope
            // attribute has to be written into the string by hand.
            builder.AddMarkupContent(9, $"<img src=\"./img/CyberWarriorCW.png\" class=\"w-100 mt-3\" {ScopeId}>");
            builder.CloseElement();
            builder.AddMarkupContent(10, "\n        ");
            builder.OpenComponent<AnonymousNavMenu>(11);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n    ");

            // Main area: top row and page content
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "main");
            builder.AddAttribute(15, ScopeId);
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "top-row auth primary__grey border-0");
            builder.AddAttribute(18, "style", "padding-right:0!important");
            builder.AddAttribute(19, ScopeId);
            builder.OpenComponent<CultureSelector>(20);
            builder.CloseComponent();
            builder.AddMarkupContent(21, "\n            ");
            builder.OpenElement(22, "a");
            builder.AddAttribute(23, "class", "w-auto d-flex align-items-center float-end btn-darker");
            builder.AddAttribute(24, "href", "/authentication/login");
            builder.AddAttribute(25, ScopeId);
            builder.AddContent(26, "Sign In");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n        ");
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "content px-4");
            builder.AddAttribute(30, ScopeId);
            builder.AddContent(31, Body);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
