/*
 * Checkout data: role, price id, session mode, email, and a Duration stored as sbyte, with a range
 * of -128 to 127.
 */
using BrisaRix.Portal.Shared.Enums;

namespace BrisaRix.Portal.Shared.Request.PaymentController;

public class RequestOfPortalDynamicCheckoutSession
{
    public UserRoles Role { get; set; }
    public string PriceId { get; set; } = string.Empty;
    public string SesionMode { get; set; } = string.Empty;
    public string UserEmail { get; set; }
    public sbyte Duration { get; set; }
}
