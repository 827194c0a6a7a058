/*
 * Checkout request holding a price id and a mode, both empty by default.
 */
namespace BrisaRix.Portal.Shared.Request.PaymentController
{
    public class RequestOfCheckoutSession
    {
        public string PriceId { get; set; } = string.Empty;
        public string Mode { get; set; } = string.Empty;
    }
}
