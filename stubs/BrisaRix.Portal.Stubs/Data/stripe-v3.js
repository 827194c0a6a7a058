// Stand-in for Stripe.js v3, served by the stand-in at /stripe/v3/ in the real script's place.
// It holds the one call the portal makes, redirectToCheckout. The stand-in's checkout never takes a
// payment, so every checkout ends the way a customer leaving it does: on the portal's cancel page.
window.Stripe = function (publishableKey) {
    return {
        redirectToCheckout: function (options) {
            if (!publishableKey || !options || !options.sessionId) {
                return Promise.resolve({ error: { message: "A publishable key and a sessionId are required." } });
            }
            window.location.assign("__PORTAL_ORIGIN__/payment/cancel");
            return new Promise(function () { });
        }
    };
};
