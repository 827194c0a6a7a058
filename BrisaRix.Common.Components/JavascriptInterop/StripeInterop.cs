using Microsoft.JSInterop;

namespace BrisaRix.Common.Components.JavascriptInterop;

/// <summary>
/// Calls the page's Stripe.js wrapper (window.stripeInterop in the portal's wwwroot/js/app.js).
/// </summary>
public class StripeInterop
{
    private readonly IJSRuntime _jsRuntime;
    private readonly string _publishableKey;

    public StripeInterop(IJSRuntime jsRuntime, string publishableKey)
    {
        _jsRuntime = jsRuntime;
        _publishableKey = publishableKey;
    }

    /// <summary>
    /// Sends the browser to Stripe Checkout for the session.
    /// </summary>
    public async Task RedirectToCheckoutAsync(string sessionId)
    {
        await _jsRuntime.InvokeVoidAsync("stripeInterop.redirectToCheckout", _publishableKey, sessionId);
    }
}
