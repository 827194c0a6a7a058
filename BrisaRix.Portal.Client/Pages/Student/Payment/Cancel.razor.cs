/*
 * Renders the payment-failure page for signed-in students: an image, three localized messages and
 * a button that navigates to the home route. BuildRenderTree wraps all of it in an AuthorizeView
 * whose only fragment is RenderPaymentFailed, so a user who is not authorized gets no content from
 * this component.
 */
using BrisaRix.Portal.Client.Shared.Layouts;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student.Payment;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/payment/cancel")]
public class Cancel : ComponentBase
{
        [Inject]
        private NavigationManager NavigationManager { get; init; }

        [Inject]
        private IStringLocalizer<Cancel> Localizer { get; set; }

        /// <summary>
        /// Bound to the button's click; it always goes to the fixed "/home" path, wherever the user
        /// came from.
        /// </summary>
        public void NavigateToHome() => NavigationManager.NavigateTo("/home");

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
                builder.OpenComponent<AuthorizeView>(0);
                // The authentication state argument is ignored, so every signed-in user gets the
                // same markup.
                builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(_ => RenderPaymentFailed));
                builder.CloseComponent();
        }

        private void RenderPaymentFailed(RenderTreeBuilder builder)
        {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "row flex-column");
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "container portal-container");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "payment-frame");

                // The image block is emitted as a single raw markup frame, so it is rendered as
                // written and not diffed element by element.
                builder.AddMarkupContent(11, "<div class=\"payment-image-container\"><img src=\"/img/Failed.png\" class=\"payment-image\"></div>");

                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "payment-text-container");

                builder.OpenElement(15, "h1");
                builder.AddAttribute(16, "class", "payment-title");
                // Each text is looked up with its English phrase as the key; when a resource has
                // no entry, the localizer returns the key itself, so this wording is the fallback
                // shown.
                builder.AddContent(18, Localizer["OH NO!"].Value);
                builder.CloseElement();

                builder.OpenElement(20, "h2");
                builder.AddAttribute(21, "class", "payment-status");
                builder.AddContent(23, Localizer["YOUR PAYMENT FAILED!"].Value);
                builder.CloseElement();

                builder.OpenElement(25, "h5");
                builder.AddAttribute(26, "class", "payment-instruction");
                builder.AddContent(28, Localizer["If You Didn’t Canceled The Process Manually, Try Again Later."].Value);
                builder.CloseElement();

                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "retry-button-container");
                builder.OpenElement(33, "button");
                builder.AddAttribute(34, "class", "btn btn-danger main__text__color portal-btn retry-button");
                // Creating the callback with this component as receiver makes it re-render after
                // the click is handled.
                builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToHome));
                builder.AddContent(37, Localizer["Go Back to Home"].Value);
                builder.CloseElement();
                builder.CloseElement();

                // These four closes match, innermost first, the payment-text-container,
                // payment-frame, portal-container and row divs opened above; dropping one leaves
                // the render tree unbalanced.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
        }
}
