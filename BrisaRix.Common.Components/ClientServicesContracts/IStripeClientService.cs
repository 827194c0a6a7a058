namespace BrisaRix.Common.ClientServicesContracts;

/// <summary>
/// Starts a subscription purchase through Stripe Checkout.
/// </summary>
public interface IStripeClientService
{
    /// <summary>
    /// Asks the server for a checkout session for the price and sends the browser to it.
    /// </summary>
    Task StartCheckoutSessionAsync(string priceId);
}
