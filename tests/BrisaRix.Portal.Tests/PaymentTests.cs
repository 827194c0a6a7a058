/*
 * Runs the plan dialog, pricing cards, gift card, subscription information and payment result
 * components and checks that each flow ends in the expected checkout redirect, alert, navigation
 * or recorded session. Recorded sessions are read from the PaymentStore in the fixture app's
 * services. Each component gets the signed-in user as a cascading ResponseOfGetUser, and the
 * helpers wait up to ten seconds because prices and user data arrive asynchronously. Tests that
 * expect no checkout compare the session count before and after the action. Tests that first give
 * alex.student a subscription sit in a second class, which receives its own fixture instance from
 * xUnit.
 */
using Bunit;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Pricing;
using BrisaRix.Portal.Client.Components.Profile;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Pages.Student.GiftCard;
using BrisaRix.Portal.Client.Pages.Student.Payment;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Stubs.Api;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;

namespace BrisaRix.Portal.Tests;

/// <summary>Plans, checkout and gift cards for free users: the stand-in never takes a payment.</summary>
public class PaymentTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// The JS function behind the checkout redirect; its recorded call carries the session id as
    /// argument 1.
    /// </summary>
    private const string Redirect = "stripeInterop.redirectToCheckout";
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly StubFixture _stub;

    public PaymentTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// Resolved from the fixture app's own services rather than the bUnit context, so it holds the
    /// sessions that the server side recorded.
    /// </summary>
    private PaymentStore Payments => _stub.App.Services.GetRequiredService<PaymentStore>();

    /// <summary>
    /// Wraps T in a CascadingValue so that it receives the user the way it would on a page. The
    /// wrapper is returned, so tests reach T through FindComponent.
    /// </summary>
    internal static IRenderedComponent<CascadingValue<ResponseOfGetUser>> RenderAs<T>(BunitContext context, ResponseOfGetUser user)
        where T : IComponent =>
        context.Render<CascadingValue<ResponseOfGetUser>>(p => p.Add(c => c.Value, user).AddChildContent<T>());

    /// <summary>Waits for the prices: the plan buttons index them once loaded.</summary>
    internal static void WaitForPrices(IRenderedComponent<CascadingValue<ResponseOfGetUser>> cut) =>
        cut.WaitForAssertion(() => Assert.Contains("49.99", cut.Markup), Wait);

    /// <summary>
    /// Single throws when no element or more than one element under the selector has this trimmed
    /// text, so button texts must be unique.
    /// </summary>
    internal static void Click(IRenderedComponent<CascadingValue<ResponseOfGetUser>> cut, string selector, string text) =>
        cut.WaitForElements(selector, Wait).Single(e => e.TextContent.Trim() == text).Click();

    [Fact]
    public async Task PlansDialogChoosesAPlanAndReachesCheckout()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = RenderAs<PremiumPlansDialogBox>(context, await PortalContext.CurrentUserAsync(_stub, "alex.student"));
        // The dialog renders no .modal until ShowAsync is called.
        Assert.Empty(cut.FindAll(".modal"));

        // Runs through InvokeAsync so that ShowAsync executes on the renderer's dispatcher.
        await cut.InvokeAsync(() => cut.FindComponent<PremiumPlansDialogBox>().Instance.ShowAsync());
        cut.WaitForAssertion(() => Assert.Contains("49.99", cut.Find(".modal").TextContent), Wait);
        Click(cut, ".modal button", "Upgrade to standard");

        cut.WaitForAssertion(() => context.JSInterop.VerifyInvoke(Redirect), Wait);
        var redirect = context.JSInterop.Invocations[Redirect].Single();
        // The session id passed to the redirect picks out exactly one stored session.
        var session = Payments.Sessions().Single(s => s.Id == (string)redirect.Arguments[1]!);
        Assert.Equal("pk_test_brisarix_stand_in", redirect.Arguments[0]);
        Assert.Equal(("price_standard_monthly", "subscription", 19.99m), (session.PriceId, session.Mode, session.Amount));
        // A free user gets no alert; compare the active-subscriber test, where the alert replaces
        // the redirect.
        context.JSInterop.VerifyNotInvoke("alert");
    }

    [Fact]
    public async Task PlanChangeWithoutPaymentMethodShowsTheError()
    {
        using var context = PortalContext.Create(_stub, "alex.student", "Premium");
        var cut = RenderAs<PricingCards>(context, await PortalContext.CurrentUserAsync(_stub, "alex.student"));
        // Taken before the click so the check below ignores sessions that other tests created.
        var sessions = Payments.Sessions().Count;
        WaitForPrices(cut);

        Click(cut, "button", "Unlock full potential");

        cut.WaitForAssertion(() => Assert.Contains("You don't have a payment method", cut.Find("p.text-danger").TextContent), Wait);
        // The error is visible only once d-none is gone from its class.
        Assert.DoesNotContain("d-none", cut.Find("p.text-danger").ClassName);
        // The page has not navigated away.
        Assert.EndsWith("/", context.Services.GetRequiredService<NavigationManager>().Uri);
        Assert.Equal(sessions, Payments.Sessions().Count);
    }

    [Fact]
    public async Task GiftCardRefusesAnEmptyRecipientThenChecksOut()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = RenderAs<GiftCard>(context, await PortalContext.CurrentUserAsync(_stub, "alex.student"));
        cut.WaitForAssertion(() => Assert.Equal("$ 19.99", cut.Find("h1").TextContent), Wait);
        // The recipient warning stays hidden until a purchase is tried.
        Assert.Contains("d-none", cut.Find(".label-receiver").ClassName);

        Click(cut, "button", "Purchase");
        cut.WaitForAssertion(() => Assert.DoesNotContain("d-none", cut.Find(".label-receiver").ClassName), Wait);
        context.JSInterop.VerifyNotInvoke(Redirect);

        // The :not([readonly]) selector picks the editable recipient field rather than a read-only
        // email input.
        cut.Find("input[type=email]:not([readonly])").Change("friend@example.test");
        Click(cut, "button", "Purchase");
        cut.WaitForAssertion(() => context.JSInterop.VerifyInvoke(Redirect), Wait);
        var session = Payments.Sessions().Single(s => s.Id == (string)context.JSInterop.Invocations[Redirect].Single().Arguments[1]!);
        // A gift card checks out as a one-time "payment" for Premium and records the recipient.
        Assert.Equal(("payment", UserRoles.Premium, "friend@example.test"), (session.Mode, session.Role, session.RecipientEmail));
    }

    [Theory]
    [InlineData(null, 1, "19.99", UserRoles.Premium)]
    [InlineData("#option-2", 3, "149.97", UserRoles.Pro)]
    [InlineData("#option-3", 12, "1199.88", UserRoles.Elite)]
    public async Task GiftCardAmountIsTheTierPriceTimesTheMonths(string? tier, int months, string amount, UserRoles role)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = RenderAs<GiftCard>(context, await PortalContext.CurrentUserAsync(_stub, "alex.student"));
        cut.WaitForAssertion(() => Assert.Equal("$ 19.99", cut.Find("h1").TextContent), Wait);

        // A null tier keeps the default first option.
        if (tier != null) cut.Find(tier).Change(true);
        var slider = cut.FindComponent<RadzenSlider<sbyte>>();
        await cut.InvokeAsync(() => slider.Instance.OnValueChange(months, true));
        // The price is the tier price times the months: 1 × 19.99, 3 × 49.99 = 149.97, and 12 ×
        // 99.99 = 1199.88.
        cut.WaitForAssertion(() => Assert.Equal($"$ {amount}", cut.Find("h1").TextContent), Wait);

        cut.Find("input[type=email]:not([readonly])").Change("friend@example.test");
        Click(cut, "button", "Purchase");
        cut.WaitForAssertion(() => context.JSInterop.VerifyInvoke(Redirect), Wait);
        var session = Payments.Sessions().Single(s => s.Id == (string)context.JSInterop.Invocations[Redirect].Single().Arguments[1]!);
        Assert.Equal((decimal.Parse(amount), months, role), (session.Amount, session.Months, session.Role));
    }

    [Fact]
    public async Task SubscriptionInformationOffersPlansToAFreeUser()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = RenderAs<SubscriptionInformation>(context, await PortalContext.CurrentUserAsync(_stub, "alex.student"));

        cut.WaitForAssertion(() => Assert.Contains("Account type: Free access", cut.Find("label").TextContent), Wait);
        // The button's container is still hidden for a free user.
        Assert.Contains("d-none", cut.Find("button").ParentElement!.ClassName);
        Click(cut, "a", "Subscribe");

        cut.WaitForAssertion(() => Assert.Contains("Upgrade to standard", cut.Find(".premium-modal").TextContent), Wait);
    }

    [Theory]
    [InlineData(typeof(Cancel), "YOUR PAYMENT FAILED!", "Go Back to Home", "/home")]
    [InlineData(typeof(Success), "WHAT A GREAT TIME TO START YOUR LEARNING PATH!", "Go Back to Courses", "/courses")]
    public void PaymentResultPageTellsTheOutcomeAndMovesOn(Type page, string status, string button, string target)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        // Render<T> needs a type fixed at compile time, so the page type from the InlineData is
        // rendered through a render fragment.
        var cut = context.Render(b => { b.OpenComponent(0, page); b.CloseComponent(); });

        Assert.Equal(status, cut.Find(".payment-status").TextContent);
        cut.FindAll("button").Single(e => e.TextContent == button).Click();

        // AbsolutePath drops the host and any query string.
        Assert.Equal(target, new Uri(context.Services.GetRequiredService<NavigationManager>().Uri).AbsolutePath);
    }
}

/// <summary>Users that a test's own call gave a subscription in the stand-in.</summary>
public class PaymentSubscriberTests : IClassFixture<StubFixture>
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly StubFixture _stub;

    public PaymentSubscriberTests(StubFixture stub) => _stub = stub;

    private PaymentStore Payments => _stub.App.Services.GetRequiredService<PaymentStore>();

    [Fact]
    public async Task CheckoutForAnActiveSubscriberAlertsInsteadOfRedirecting()
    {
        // Activated before rendering, so the user fetched next already has an active subscription
        // with 20 days left.
        Payments.Activate("alex.student", DateTime.UtcNow.AddDays(20));
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = PaymentTests.RenderAs<PricingCards>(context, await PortalContext.CurrentUserAsync(_stub, "alex.student"));
        var sessions = Payments.Sessions().Count;
        PaymentTests.WaitForPrices(cut);

        PaymentTests.Click(cut, "button", "Upgrade to standard");

        // The alert's first argument is the message the component reports.
        cut.WaitForAssertion(() => Assert.Equal("The user is already premium", context.JSInterop.VerifyInvoke("alert").Arguments[0]), Wait);
        context.JSInterop.VerifyNotInvoke("stripeInterop.redirectToCheckout");
        Assert.Equal(sessions, Payments.Sessions().Count);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task CancelDialogEndsATrialNowAndAPaidPeriodAtItsEnd(bool trialing)
    {
        // Five days remain; the trialing flag comes from the InlineData.
        Payments.Activate("alex.student", DateTime.UtcNow.AddDays(5), trialing);
        using var context = PortalContext.Create(_stub, "alex.student", "Premium");
        var user = await PortalContext.CurrentUserAsync(_stub, "alex.student");
        var cut = PaymentTests.RenderAs<PricingCards>(context, user);
        PaymentTests.WaitForPrices(cut);

        PaymentTests.Click(cut, "button", "Downgrade to Free Plan");
        PaymentTests.Click(cut, ".delete-modal button", "Cancel Subscription");

        var navigation = context.Services.GetRequiredService<NavigationManager>();
        cut.WaitForAssertion(() => Assert.EndsWith("/home?tab=upgrade", navigation.Uri), Wait);
        // The store keeps every cancel request, so Last() is the one this test made. A trial is
        // cancelled at once, and a paid period is cancelled at its end.
        Assert.Equal(!trialing, Payments.CancelRequests().Last().AtPeriodEnd);
        // After a trial is cancelled no subscription is left (null); a paid one stays with
        // CancelAtPeriodEnd set.
        Assert.Equal(trialing ? null : true, Payments.Subscription(user.Sub)?.CancelAtPeriodEnd);
        // The user is fetched again so that HasActiveSubscription reflects the cancellation.
        Assert.Equal(!trialing, (await PortalContext.CurrentUserAsync(_stub, "alex.student")).HasActiveSubscription);
    }
}
