namespace BrisaRix.Common.Shared.Responses.Payment;

/// <summary>
/// A subscription price for one payment interval. No caller reads a member of it yet.
/// </summary>
public class ResponseOfGetStripePrice
{
}
