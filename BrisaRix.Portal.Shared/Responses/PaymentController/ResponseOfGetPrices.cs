/*
 * Groups the subscription prices for the Premium, Pro and Elite tiers; any tier left unset is
 * null.
 */
namespace BrisaRix.Portal.Shared.Responses.PaymentController;
public class ResponseOfGetPrices
{
    public ResponseOfGetPortalSubscriptionPrice Premium { get; set; }
    public ResponseOfGetPortalSubscriptionPrice Pro { get; set; }
    public ResponseOfGetPortalSubscriptionPrice Elite { get; set; }
}
