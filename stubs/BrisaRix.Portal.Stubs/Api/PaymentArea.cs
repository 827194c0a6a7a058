// Stand-in for the portal REST API's payment controller (api/payment/*) and for Stripe.js
// (/stripe/v3/). A billing stand-in that answers unpaid: prices come from Data/payment.json, a
// checkout opens a session that is never paid, no user has a payment method, no promotion code is
// known, and cancel requests are recorded in the PaymentStore.
using BrisaRix.Common.Shared.Responses.Payment;
using BrisaRix.Ctf.Shared.Enums;
using BrisaRix.Portal.Shared.Request.PaymentController;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class PaymentArea : IApiArea
{
    /// <summary>The interval of the prices listed without one.</summary>
    public const string DefaultInterval = "monthly";

    public sealed record CheckoutRequest(string? PriceId, string? Type);

    public void AddServices(IServiceCollection services) => services.AddSingleton<PaymentStore>();

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        var api = app.MapGroup("/").RequireAuthorization();

        api.MapGet(PaymentControllerRoutes.GetSubscriptionPricesAndFreeTrialInDays, (PaymentStore store) =>
            Results.Ok(store.SubscriptionPrices(DefaultInterval).Select(ToResponse)));

        api.MapGet(PaymentControllerRoutes.GetPrice("{interval}"), (string interval, PaymentStore store) =>
            store.SubscriptionPrices(interval).FirstOrDefault() is { } price
                ? Results.Ok(ToResponse(price))
                : Results.NotFound($"No price for the interval '{interval}'."));

        api.MapGet(PaymentControllerRoutes.GetGiftCardsPrices, (PaymentStore store) =>
            Results.Ok(store.Seed.GiftCardPrices.Select(ToResponse)));

        api.MapGet(PaymentControllerRoutes.GetPublishableKey(), (PaymentStore store) => Results.Json(store.Seed.PublishableKey));

        // A user who already has a subscription is told so; anyone else gets a new, unpaid session.
        api.MapPost(PaymentControllerRoutes.ProceedCheckout(), (HttpContext ctx, CheckoutRequest body, PaymentStore store) =>
        {
            if (ctx.CurrentSub() is not { } sub) return Results.Unauthorized();
            if (store.Subscription(sub) != null)
                return Results.Ok(new ResponseOfCreateCheckout { Status = StripeSubscriptionStatus.Active });
            var price = store.Seed.SubscriptionPrices.FirstOrDefault(p => p.PriceId == body.PriceId);
            if (price == null || body.Type != "subscription") return Results.BadRequest("Unknown subscription price.");
            var session = store.CreateSession(sub, price, "subscription", 1, null);
            return Results.Ok(new ResponseOfCreateCheckout { Status = StripeSubscriptionStatus.JustCreated, SessionId = session.Id });
        });

        // A gift card: a one-off payment of the tier's price times the months, for a recipient.
        api.MapPost(PaymentControllerRoutes.ProceedDynamicCheckout(), (HttpContext ctx, RequestOfPortalDynamicCheckoutSession body, PaymentStore store) =>
        {
            if (ctx.CurrentSub() is not { } sub) return Results.Unauthorized();
            var price = store.Seed.GiftCardPrices.FirstOrDefault(p => p.PriceId == body.PriceId && p.Role == body.Role);
            if (price == null) return Results.BadRequest("The price does not belong to the gift card's tier.");
            if (body.SesionMode != "payment" || body.Duration < 1) return Results.BadRequest("Expected a payment for one month or more.");
            if (string.IsNullOrWhiteSpace(body.UserEmail)) return Results.BadRequest("A recipient e-mail is required.");
            var session = store.CreateSession(sub, price, "payment", body.Duration, body.UserEmail.Trim());
            return Results.Ok(new ResponseOfCreateCheckout { Status = StripeSubscriptionStatus.JustCreated, SessionId = session.Id });
        });

        // No promotion code is known here (one would grant a plan unpaid): the code is not echoed.
        api.MapPost(PaymentControllerRoutes.PostPromotionCode, (RequestOfPromotionCodeOnPortal body) =>
            Results.Ok(new ResponseOfManageSubscriptionOnPortal()));

        api.MapGet(PaymentControllerRoutes.GetSubscription, (HttpContext ctx, PaymentStore store) =>
        {
            if (ctx.CurrentSub() is not { } sub) return Results.Unauthorized();
            var s = store.Subscription(sub);
            return Results.Ok(s == null ? new ResponseOfManageSubscriptionOnPortal() : new ResponseOfManageSubscriptionOnPortal
            {
                TrialEnd = s.Trialing ? s.PeriodEnd : null,
                CancelAt = s.CancelAtPeriodEnd ? s.PeriodEnd : null,
                IsCancelingAtPeriodEnd = s.CancelAtPeriodEnd,
                IsSubscriptionStatusTrialing = s.Trialing,
            });
        });

        // Changing plans charges the stored payment method, and no payment ever stored one.
        api.MapPut(PaymentControllerRoutes.ChangeSubscription, (RequestOfManageSubscription body, PaymentStore store) =>
            store.Seed.SubscriptionPrices.Any(p => p.Role == body.Role)
                ? Results.Ok(new ResponseOfManageSubscriptionOnPortal { HasPaymentMethod = false })
                : Results.BadRequest($"No plan for the role {body.Role}."));

        api.MapPut(PaymentControllerRoutes.CancelSubscriptionAtPeriodEnd, (HttpContext ctx, PaymentStore store) =>
            Cancel(ctx, store, atPeriodEnd: true));

        api.MapDelete(PaymentControllerRoutes.CancelSubscription, (HttpContext ctx, PaymentStore store) =>
            Cancel(ctx, store, atPeriodEnd: false));

        app.MapGet("/stripe/v3/", (StubSettings settings) =>
            Results.Text(File.ReadAllText(Path.Combine(SeedData.DataDirectory, "stripe-v3.js"))
                .Replace("__PORTAL_ORIGIN__", settings.NormalizedPortalOrigin), "text/javascript"));
    }

    private static IResult Cancel(HttpContext ctx, PaymentStore store, bool atPeriodEnd) =>
        ctx.CurrentSub() is not { } sub ? Results.Unauthorized()
        : store.Cancel(sub, atPeriodEnd) ? Results.Ok()
        : Results.NotFound("No active subscription to cancel.");

    private static ResponseOfGetPortalSubscriptionPrice ToResponse(PaymentPrice price) => new()
    {
        PriceId = price.PriceId,
        Amount = price.Amount,
        SubscriptionFreeTrialDays = price.SubscriptionFreeTrialDays,
    };
}
