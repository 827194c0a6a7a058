using BrisaRix.Ctf.Shared.Enums;

namespace BrisaRix.Common.Shared.Responses.Payment;

/// <summary>
/// The answer to a checkout request: the subscription's status and, for a new one, the checkout
/// session to send the browser to.
/// </summary>
public class ResponseOfCreateCheckout
{
    public StripeSubscriptionStatus Status { get; set; }
    public string SessionId { get; set; } = string.Empty;
}
