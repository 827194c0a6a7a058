// Browser functions that the portal calls through IJSRuntime.

// Chat: keeps the newest message in view.
window.ScrollToBottom = function (elementId) {
    const element = document.getElementById(elementId);
    if (element) {
        element.scrollTop = element.scrollHeight;
    }
    return "";
};

// Profile: opens the exported profile (PDF bytes, handed over as base64) in a new tab.
window.openPdfInNewTab = function (data) {
    const bytes = typeof data === "string"
        ? Uint8Array.from(atob(data), c => c.charCodeAt(0))
        : data;
    const url = URL.createObjectURL(new Blob([bytes], { type: "application/pdf" }));
    window.open(url, "_blank");
};

// StripeInterop (BrisaRix.Common.Components.JavascriptInterop): sends the browser to Checkout.
window.stripeInterop = {
    redirectToCheckout: function (publishableKey, sessionId) {
        return Stripe(publishableKey).redirectToCheckout({ sessionId: sessionId });
    }
};
