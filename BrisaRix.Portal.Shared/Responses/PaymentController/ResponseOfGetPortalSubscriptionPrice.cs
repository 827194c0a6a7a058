/*
 * Describes one subscription price: its id, amount and number of free trial days.
 */
namespace BrisaRix.Portal.Shared.Responses.PaymentController;
public class ResponseOfGetPortalSubscriptionPrice
{
    public string PriceId { get; set; } = string.Empty;
    public decimal Amount { get; set; }
    public int SubscriptionFreeTrialDays { get; set; }
}
