/*
 * Reports the outcome of a subscription change: a code, optional trial end and cancel dates that
 * stay null when absent, and flags for role match, payment method, pending cancel and trial
 * status.
 */
namespace BrisaRix.Portal.Shared.Responses.PaymentController;

public class ResponseOfManageSubscriptionOnPortal
{
    public static readonly ResponseOfManageSubscriptionOnPortal Empty = new();

    public string Code { get; set; } = string.Empty;
    public DateTime? TrialEnd { get; set; }
    public DateTime? CancelAt { get; set; }

    public bool IsRequestedRoleSameAsCurrent { get; set; }
    public bool HasPaymentMethod { get; set; }
    public bool IsCancelingAtPeriodEnd { get; set; }
    public bool IsSubscriptionStatusTrialing { get; set; }
}
