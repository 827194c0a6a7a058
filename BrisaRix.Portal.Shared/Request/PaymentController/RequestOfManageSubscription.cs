/*
 * Subscription change: the role and whether cancellation waits for the period end.
 */
using BrisaRix.Portal.Shared.Enums;

namespace BrisaRix.Portal.Shared.Request.PaymentController;

public class RequestOfManageSubscription
{
    public UserRoles Role { get; set; }
    public bool CancelAtPeriodEnd { get; set; }
}
