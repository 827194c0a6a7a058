// Stand-in for the billing provider (Stripe) behind the portal's payment API: the prices and the
// publishable key of Data/payment.json, checkout sessions that are never paid, the subscriptions
// and the cancel requests made against them. Nothing here completes a payment or stores a payment
// method; only test code (Activate) may give a user a subscription.
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class PaymentPrice
{
    public string PriceId { get; set; } = string.Empty;
    public decimal Amount { get; set; }
    public int SubscriptionFreeTrialDays { get; set; }
    public string? Interval { get; set; }
    public UserRoles Role { get; set; }
}

public sealed class PaymentSeed
{
    public string PublishableKey { get; set; } = string.Empty;
    public List<PaymentPrice> SubscriptionPrices { get; set; } = [];
    public List<PaymentPrice> GiftCardPrices { get; set; } = [];
}

/// <summary>A checkout session; it stays open, as no payment is ever taken.</summary>
public sealed record CheckoutSession(string Id, string Sub, string PriceId, string Mode, UserRoles Role,
    int Months, decimal Amount, string? RecipientEmail, DateTimeOffset Created);

public sealed record CancelRequest(string Sub, bool AtPeriodEnd, bool HadSubscription, DateTimeOffset When);

public sealed record PaymentSubscription(bool Trialing, DateTime PeriodEnd, bool CancelAtPeriodEnd);

public sealed class PaymentStore(UserStore users)
{
    private readonly object _gate = new();
    private readonly List<CheckoutSession> _sessions = [];
    private readonly List<CancelRequest> _cancelRequests = [];
    private readonly Dictionary<string, PaymentSubscription> _subscriptions = [];

    public PaymentSeed Seed { get; } = SeedData.Load<PaymentSeed>("payment");

    public IEnumerable<PaymentPrice> SubscriptionPrices(string interval) =>
        Seed.SubscriptionPrices.Where(p => string.Equals(p.Interval, interval, StringComparison.OrdinalIgnoreCase));

    public CheckoutSession CreateSession(string sub, PaymentPrice price, string mode, int months, string? recipientEmail)
    {
        var session = new CheckoutSession("cs_test_" + Guid.NewGuid().ToString("N"), sub, price.PriceId, mode,
            price.Role, months, price.Amount * months, recipientEmail, DateTimeOffset.UtcNow);
        lock (_gate) _sessions.Add(session);
        return session;
    }

    public IReadOnlyList<CheckoutSession> Sessions()
    {
        lock (_gate) return [.. _sessions];
    }

    public IReadOnlyList<CancelRequest> CancelRequests()
    {
        lock (_gate) return [.. _cancelRequests];
    }

    public PaymentSubscription? Subscription(string sub)
    {
        lock (_gate) return _subscriptions.GetValueOrDefault(sub);
    }

    /// <summary>
    /// For test code only: gives the user an active subscription (trialing or not) ending at
    /// periodEnd. GET api/user reports it at once.
    /// </summary>
    public void Activate(string username, DateTime periodEnd, bool trialing = false)
    {
        var user = users.FindByUsername(username) ?? throw new ArgumentException($"Unknown user '{username}'.", nameof(username));
        lock (_gate) _subscriptions[user.Sub] = new PaymentSubscription(trialing, periodEnd, false);
        users.Update(user.Sub, u => u.HasActiveSubscription = true);
    }

    /// <summary>
    /// Records the request; at period end marks the subscription, otherwise ends it now. Returns
    /// false when the user has no subscription to cancel.
    /// </summary>
    public bool Cancel(string sub, bool atPeriodEnd)
    {
        lock (_gate)
        {
            var subscription = _subscriptions.GetValueOrDefault(sub);
            _cancelRequests.Add(new CancelRequest(sub, atPeriodEnd, subscription != null, DateTimeOffset.UtcNow));
            if (subscription == null) return false;
            if (atPeriodEnd) _subscriptions[sub] = subscription with { CancelAtPeriodEnd = true };
            else _subscriptions.Remove(sub);
        }
        if (!atPeriodEnd) users.Update(sub, u => u.HasActiveSubscription = false);
        return true;
    }
}
