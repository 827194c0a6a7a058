/*
 * Promotion code submission with an IdempotencyKey that stays null unless set.
 */
namespace BrisaRix.Portal.Shared.Request.PaymentController;

public class RequestOfPromotionCodeOnPortal
{
    public string Code { get; set; } = string.Empty;
    public string IdempotencyKey { get; set; }
}
