/*
 * Renders a plans-and-pricing block of three cards (free, standard, premium) by building the
 * render tree by hand instead of through Razor markup. On initialization it loads the user's
 * cancellation state from the payment API and the price list from the Stripe client service, and
 * `isLoading` switches price slots between skeletons and real values. The subscription name from
 * `UserAuthHelper` ("Free access", "Bronze", "Silver") decides which label or button each card
 * shows. Buttons route into `TrySubscribeUserAsync` or into the cancel dialog captured during
 * rendering. Small static helpers each open their own region, so their internal sequence numbers
 * restart at 0.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.PaymentController;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Pricing;

public class PricingCards : ComponentBase
{
    [CascadingParameter]
    private ResponseOfGetUser UserProperties { get; set; } = ResponseOfGetUser.Empty;
    [Inject]
    protected IStringLocalizer<PricingCards> Localizer { get; set; }
    [Inject]
    protected IPortalStripeClientService PortalStripeService { get; init; }
    [Inject]
    protected NavigationManager NavManager { get; set; }
    [Inject]
    protected IUserAuthHelper UserAuthHelper { get; init; }
    [Inject]
    private IClientStorageManager ClientStorageManager { get; set; }
    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; init; }
    [Inject]
    private HttpClient HttpClient { get; init; }
    /// <summary>
    /// Filled by `OnInitializedAsync`. The standard card reads entry 0 and the premium card reads
    /// entry 1, so once loading ends the service must return at least two prices in that order.
    /// </summary>
    protected List<ResponseOfGetPortalSubscriptionPrice> SubscriptionPricesAndFreeTrialInDays { get; private set; } =
        [];
    /// <summary>
    /// Starts with the hide class, so the error paragraph at the bottom stays invisible until
    /// `TrySubscribeUserAsync` clears it.
    /// </summary>
    protected string ErrorMessageClass { get; set; } = "d-none";
    protected string ErrorMessage { get; set; } = string.Empty;

    private const string HiddenClass = "d-none";
    /// <summary>
    /// Set through the component reference capture in `BuildRenderTree`. It is null until the first
    /// render completes.
    /// </summary>
    private CancelSubscriptionDialogBox _cancelSubscriptionBoxRef;
    private bool _isCancelingAtPeriodEnd = false;
    /// <summary>
    /// Holds the cancel date already formatted as a short date string, or null when the
    /// subscription has no cancel date. Together with `_isCancelingAtPeriodEnd`, a non-empty value
    /// means a cancellation is pending.
    /// </summary>
    private string _cancellationDateTime = null;
    /// <summary>
    /// Stays true until both the subscription state and the price list have been awaited. While it
    /// is true, the cards render skeletons in place of trial days and prices.
    /// </summary>
    private bool isLoading = true;

    protected override async Task OnInitializedAsync()
    {
        // A null JSON result falls back to `ResponseOfManageSubscriptionOnPortal.Empty`, so the
        // two reads below never dereference null.
        ResponseOfManageSubscriptionOnPortal cancellationDateTime =
            await HttpClient.GetFromJsonAsync<ResponseOfManageSubscriptionOnPortal>(
                $"{BrisaRix.Portal.Shared.Routing.ApiRouting.PaymentControllerRoutes.GetSubscription}") ??
            ResponseOfManageSubscriptionOnPortal.Empty;
        // `ToShortDateString` formats with the current culture, and a null `CancelAt` leaves the
        // field null.
        _cancellationDateTime = cancellationDateTime.CancelAt?.ToShortDateString();
        _isCancelingAtPeriodEnd = cancellationDateTime.IsCancelingAtPeriodEnd;
        // Loaded after the subscription state. Both must finish before `isLoading` turns false,
        // because rendering indexes into this list.
        SubscriptionPricesAndFreeTrialInDays = await PortalStripeService.GetSubscriptionDetailsAsync();
        isLoading = false;
    }

    /// <summary>
    /// Handles both upgrade buttons. Free users are sent to a new checkout session for the chosen
    /// price. Paying users instead have their existing subscription switched to the chosen role,
    /// which needs a stored payment method. The handler is wrapped in an `EventCallback` with this
    /// component as receiver, so the component re-renders after it finishes and any error text
    /// appears.
    /// </summary>
    protected async Task TrySubscribeUserAsync((string PriceId, UserRoles Role) subscription)
    {
        if (UserAuthHelper.GetUserSubscriptionName() == "Free access")
        {
            // Only the price id is used on this path. The role in the tuple matters only for the
            // update request below.
            await PortalStripeService.StartCheckoutSessionAsync(subscription.PriceId);
            // Session storage is cleared after checkout has been started and before returning, so
            // no later cached state survives the plan change.
            await ClientStorageManager.ClearSessionStorageAsync();
            return;
        }

        RequestOfManageSubscription requestOfManageSubscription = new() { Role = subscription.Role };
        var response = await PortalStripeService.UpdateSubscriptionAsync(requestOfManageSubscription);
        // Without a payment method the update stops here. Emptying `ErrorMessageClass` removes
        // `d-none` from the error paragraph so the localized message becomes visible.
        if (!response.HasPaymentMethod)
        {
            ErrorMessageClass = string.Empty;
            ErrorMessage = Localizer["You don't have a payment method. Click Cancel Subscription and wait until it ends"];
            return;
        }

        ErrorMessageClass = HiddenClass;
        await ClientStorageManager.ClearSessionStorageAsync();
        // `forceLoad: true` makes a full page load, so the success page starts fresh instead of
        // reusing client-side state.
        NavManager.NavigateTo("/payment/success", true);
    }

    private void ShowCancelSubscriptionDialog()
    {
        // The null-conditional skips the call if the dialog reference has not been captured yet.
        _cancelSubscriptionBoxRef?.ShowAsync();
    }

    /// <summary>
    /// Yields the hide class only when no cancellation is pending, which is the same pair of checks
    /// the cards use elsewhere.
    /// </summary>
    private string HiddenSubscriptionEndDateLabel
    {
        get
        {
            if (!_isCancelingAtPeriodEnd && string.IsNullOrEmpty( _cancellationDateTime ))
            {
                return HiddenClass;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Sequence numbers here are fixed literals, and each card sits in its own region (6, 7, 8).
    /// Because of that, the card methods can reuse numbers from 0 upward without clashing with each
    /// other or with the outer elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-lg-12 col-md-12 col-sm-12 align-items-stretch justify-content-center mb-4");
        AddParagraph(builder, 2, "pricing-title", Localizer["Plans & Pricing"]);
        AddParagraph(builder, 3, "pricing-text",
            Localizer["Choose a plan that best fits your needs. Start your journey to a successful cybersecurity career."]);
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row d-flex justify-content-center w-100");

        builder.OpenRegion(6);
        RenderFreeCard(builder);
        builder.CloseRegion();

        builder.OpenRegion(7);
        RenderStandardCard(builder);
        builder.CloseRegion();

        builder.OpenRegion(8);
        RenderPremiumCard(builder);
        builder.CloseRegion();

        // Closes the row div and then the outer column div, in reverse order of opening.
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<CancelSubscriptionDialogBox>(9);
        // The dialog sits outside the cards so there is one instance. Its reference is stored for
        // `ShowCancelSubscriptionDialog`.
        builder.AddComponentReferenceCapture(10, value => _cancelSubscriptionBoxRef = (CancelSubscriptionDialogBox)value);
        builder.CloseComponent();
        // Rendered last so the error shows beneath all cards. Its visibility comes only from
        // `ErrorMessageClass`, for example "text-danger text-center d-none" while hidden.
        AddParagraph(builder, 11, "text-danger text-center " + ErrorMessageClass, ErrorMessage);
    }

    /// <summary>
    /// Card numbering starts at 10 because `OpenCard` uses 0 through 5 inside the same region.
    /// </summary>
    private void RenderFreeCard(RenderTreeBuilder builder)
    {
        OpenCard(builder, "card card-common grey-card left-card");

        AddParagraph(builder, 10, "plan-title", Localizer["Free"]);
        AddParagraph(builder, 11, "plan-text", Localizer["Get access to one free course and monthly masterclasses."]);
        builder.AddMarkupContent(12, "<hr class=\"card-hr\">");
        builder.AddMarkupContent(13,
            "<p class=\"plan-price\"><span class=\"usd\">$</span>0<span class=\"small-font\">/month</span></p>");
        AddParagraph(builder, 14, "plan-text", Localizer["I mean, it’s free... but at what cost?"]);

        builder.OpenElement(15, "ul");
        builder.AddAttribute(16, "class", "plan-features plan-text");
        AddFeature(builder, 17, true, Localizer["Computer Fundamentals Course"], itemClass: "plan-text");
        AddFeature(builder, 18, true, Localizer["Monthly Masterclasses"]);
        AddFeature(builder, 19, true, Localizer["CTF (20 basic challenges)"]);
        AddFeature(builder, 20, false, Localizer["Full Access to ALL courses"]);
        AddFeature(builder, 21, false, Localizer["Full Access to ALL Recordings"]);
        AddFeature(builder, 22, false, Localizer["Full Access to ALL Materials"]);
        AddFeature(builder, 23, false, Localizer["Full access to ALL live classes"], "p");
        AddFeature(builder, 24, false, Localizer["Monthly 30 min 1:1 session with an expert"]);
        AddFeature(builder, 25, false, Localizer["Unlimited access to a team of instructors via chat"], "p");
        AddFeature(builder, 26, false, Localizer["AI-Powered Job Finder"]);
        builder.CloseElement();

        // The bottom of the free card has three outcomes. A free user sees "Current Plan". A
        // paying user with no pending cancellation sees a downgrade button that opens the cancel
        // dialog. A paying user whose cancellation is already scheduled sees nothing.
        if (UserAuthHelper.GetUserSubscriptionName() == "Free access")
        {
            AddCurrentPlanLabel(builder, 27, "button-container justify-content-lg-start", "current-plan",
                Localizer["Current Plan"]);
        }
        else if (!_isCancelingAtPeriodEnd && string.IsNullOrEmpty(_cancellationDateTime))
        {
            AddButton(builder, 28, "current-plan", Localizer["Downgrade to Free Plan"],
                EventCallback.Factory.Create<MouseEventArgs>(this, ShowCancelSubscriptionDialog));
        }

        CloseCard(builder);
    }

    private void RenderStandardCard(RenderTreeBuilder builder)
    {
        OpenCard(builder, "card card-common red-card");

        // The title is built inline rather than through `AddParagraph`, because it holds both the
        // plan name and a nested "POPULAR" badge.
        builder.OpenElement(10, "p");
        builder.AddAttribute(11, "class", "plan-title");
        builder.AddContent(12, Localizer["Standard"].Value);
        builder.AddContent(13, " ");
        builder.OpenElement(14, "span");
        builder.AddAttribute(15, "class", "tiny-label");
        builder.AddContent(16, Localizer["POPULAR"].Value);
        builder.CloseElement();
        builder.CloseElement();

        // Different sequence numbers (17 and 18) for the two branches let the renderer tell the
        // branches apart when the subscription changes.
        if (UserAuthHelper.GetUserSubscriptionName() != "Bronze")
        {
            AddParagraph(builder, 17, "plan-text", Localizer["Get access to advanced courses, live classes, and recordings."]);
        }
        else
        {
            AddParagraph(builder, 18, "plan-text", Localizer["Your current plan."]);
        }

        if (isLoading)
        {
            AddSkeleton(builder, 19, "plan-text free-trial-skeleton");
        }
        else
        {
            builder.OpenElement(20, "p");
            builder.AddAttribute(21, "class", "plan-text");
            // Renders the trial length from the first price entry followed by the localized
            // suffix. For example, 7 becomes "7-days Free Trial".
            builder.AddContent(22, SubscriptionPricesAndFreeTrialInDays[0].SubscriptionFreeTrialDays);
            builder.AddContent(23, Localizer["-days Free Trial"].Value);
            builder.CloseElement();
        }

        builder.AddMarkupContent(24, "<hr class=\"card-hr\">");

        if (isLoading)
        {
            AddSkeleton(builder, 25, "plan-price-container plan-pricing-skeleton");
        }
        else
        {
            AddPrice(builder, 26, SubscriptionPricesAndFreeTrialInDays[0].Amount);
        }

        AddParagraph(builder, 27, "plan-text", Localizer["Affordable, comprehensive plan. Pause or cancel anytime."]);

        builder.OpenElement(28, "ul");
        builder.AddAttribute(29, "class", "plan-features plan-text");
        AddHighlightedFeature(builder, 30, Localizer["ALL Courses"], "features-plan-text");
        AddFeature(builder, 31, true, Localizer["Monthly Masterclasses"]);
        AddHighlightedFeature(builder, 32, Localizer["All CTF Challenges"]);
        AddHighlightedFeature(builder, 33, Localizer["ALL Recordings"]);
        AddHighlightedFeature(builder, 34, Localizer["ALL Materials"]);
        AddFeature(builder, 35, true, Localizer["Full access to ALL live classes"], "p");
        AddFeature(builder, 36, false, Localizer["Monthly 30 min 1:1 session with an expert"]);
        AddFeature(builder, 37, false, Localizer["Unlimited access to a team of instructors via chat"], "p");
        AddFeature(builder, 38, false, Localizer["AI-Powered Job Finder"]);
        builder.CloseElement();

        // For a Bronze user, a pending cancellation replaces the "Current Plan" label with "Until:
        // <date>". Inside this branch `HiddenSubscriptionEndDateLabel` always yields an empty
        // string, since the same condition has just been checked.
        if (UserAuthHelper.GetUserSubscriptionName() == "Bronze")
        {
            if (_isCancelingAtPeriodEnd || !string.IsNullOrEmpty(_cancellationDateTime))
            {
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "button-container justify-content-lg-start");
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "current-plan " + HiddenSubscriptionEndDateLabel);
                builder.AddContent(43, Localizer["Until:"].Value);
                builder.AddContent(44, " ");
                builder.AddContent(45, _cancellationDateTime);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                AddCurrentPlanLabel(builder, 46, "button-container justify-content-lg-start", "subscribe-btn",
                    Localizer["Current Plan"]);
            }
        }

        // Only free users get the upgrade button here. Silver users see neither a label nor a
        // button on this card.
        if (UserAuthHelper.GetUserSubscriptionName() == "Free access")
        {
            AddButton(builder, 47, "subscribe-btn", Localizer["Upgrade to standard"],
                EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => TrySubscribeUserAsync((SubscriptionPricesAndFreeTrialInDays[0].PriceId, UserRoles.Bronze))));
        }

        CloseCard(builder);
    }

    private void RenderPremiumCard(RenderTreeBuilder builder)
    {
        OpenCard(builder, "card card-common grey-card right-card");

        AddParagraph(builder, 10, "plan-title", Localizer["Premium"]);

        if (UserAuthHelper.GetUserSubscriptionName() != "Silver")
        {
            AddParagraph(builder, 11, "plan-text",
                Localizer["Get access to career coaching sessions, unlimited chat support, and more."]);
        }
        else
        {
            AddParagraph(builder, 12, "plan-text", Localizer["Your current plan."]);
        }

        builder.AddMarkupContent(13, "<hr class=\"card-hr\">");

        if (isLoading)
        {
            AddSkeleton(builder, 14, "plan-price-container plan-pricing-skeleton");
        }
        else
        {
            AddPrice(builder, 15, SubscriptionPricesAndFreeTrialInDays[1].Amount);
        }

        AddParagraph(builder, 16, "plan-text", Localizer["The complete career package. Pause or cancel anytime."]);

        builder.OpenElement(17, "ul");
        builder.AddAttribute(18, "class", "plan-features plan-text");
        AddFeature(builder, 19, true, Localizer["Full Access to ALL Courses"], itemClass: "plan-text");
        AddFeature(builder, 20, true, Localizer["Monthly Masterclasses"]);
        AddFeature(builder, 21, true, Localizer["Full Access to All CTF Challenges"]);
        AddFeature(builder, 22, true, Localizer["Full Access to ALL Recordings"]);
        AddFeature(builder, 23, true, Localizer["Full Access to ALL Materials"]);
        AddFeature(builder, 24, true, Localizer["Full access to ALL live classes"], "p");
        AddFeature(builder, 25, true, Localizer["Monthly 30 min 1:1 session with an expert"],
            textClass: "plan-text plan-highlights");
        AddFeature(builder, 26, true, Localizer["Unlimited access to a team of instructors via chat"], "p",
            "plan-text plan-highlights");
        AddFeature(builder, 27, true, Localizer["AI-Powered Job Finder"], textClass: "plan-text plan-highlights");
        builder.CloseElement();

        // Every non-Silver user, whether free or Bronze, gets the premium button. For Bronze users
        // this goes through the update path of `TrySubscribeUserAsync`.
        if (UserAuthHelper.GetUserSubscriptionName() == "Silver")
        {
            AddCurrentPlanLabel(builder, 28, "button-container", "current-plan justify-content-lg-start",
                Localizer["Current Plan"]);
        }
        else
        {
            AddButton(builder, 29, "subscribe-btn", Localizer["Unlock full potential"],
                EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => TrySubscribeUserAsync((SubscriptionPricesAndFreeTrialInDays[1].PriceId, UserRoles.Silver))));
        }

        CloseCard(builder);
    }

    /// <summary>
    /// Opens three nested divs (column, card, body) and leaves them open for the caller's content.
    /// Every call must be matched by `CloseCard`, which closes exactly three elements.
    /// </summary>
    private static void OpenCard(RenderTreeBuilder builder, string cardClass)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-md-4 col-sm-12 p-0 m-0 d-flex");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", cardClass);
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "card-body");
    }

    private static void CloseCard(RenderTreeBuilder builder)
    {
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wrapping the paragraph in a region scoped at `sequence` lets its inner numbers 0–2 repeat
    /// across calls without colliding with siblings.
    /// </summary>
    private static void AddParagraph(RenderTreeBuilder builder, int sequence, string cssClass, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "p");
        builder.AddAttribute(1, "class", cssClass);
        builder.AddContent(2, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// `included` picks a check or cross icon, and `textTag` allows a "p" in place of the default
    /// "span" for longer lines. When `itemClass` is null, the `li` gets no class attribute at all,
    /// rather than an empty one.
    /// </summary>
    private static void AddFeature(RenderTreeBuilder builder, int sequence, bool included, string text,
        string textTag = "span", string textClass = "plan-text", string itemClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "li");
        if (itemClass != null)
        {
            builder.AddAttribute(1, "class", itemClass);
        }

        string icon = included ? "pricing-check" : "pricing-close";
        // The trailing space after the image keeps a gap between icon and text in the markup.
        builder.AddMarkupContent(2, $"<img src=\"./img/{icon}.svg\" alt=\"Icon\" class=\"plan-icon\"> ");
        builder.OpenElement(3, textTag);
        builder.AddAttribute(4, "class", textClass);
        builder.AddContent(5, text);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Not static, unlike the other helpers, because it reads `Localizer`. It always shows the
    /// check icon and renders the localized "Full Access to" prefix followed by `highlight` in a
    /// separately styled span.
    /// </summary>
    private void AddHighlightedFeature(RenderTreeBuilder builder, int sequence, string highlight, string itemClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "li");
        if (itemClass != null)
        {
            builder.AddAttribute(1, "class", itemClass);
        }

        builder.AddMarkupContent(2, "<img src=\"./img/pricing-check.svg\" alt=\"Icon\" class=\"plan-icon\"> ");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "text-container");
        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", "plan-text");
        builder.AddContent(7, Localizer["Full Access to"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(8, " ");
        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "plan-text plan-highlights");
        builder.AddContent(11, highlight);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Puts a `SkeletonFigure` one line high (100% wide, .8em tall) inside a div carrying the given
    /// class. The class keeps the placeholder the same size as the content it stands in for.
    /// </summary>
    private static void AddSkeleton(RenderTreeBuilder builder, int sequence, string containerClass)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", containerClass);
        builder.OpenComponent<SkeletonFigure>(2);
        builder.AddComponentParameter(3, "WidthCss", "100%");
        builder.AddComponentParameter(4, "HeightCss", ".8em");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// `amount` is typed `object` and rendered through `AddContent`, which writes its string form.
    /// For example, 29 becomes "$29/month", with the dollar sign and period in separately styled
    /// spans.
    /// </summary>
    private static void AddPrice(RenderTreeBuilder builder, int sequence, object amount)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "plan-price-container");
        builder.OpenElement(2, "p");
        builder.AddAttribute(3, "class", "plan-price");
        builder.AddMarkupContent(4, "<span class=\"usd\">$</span>");
        builder.AddContent(5, amount);
        builder.AddMarkupContent(6, "<span class=\"small-font\">/month</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Two nested divs, so the outer class positions the label and the inner class styles it, as in
    /// "button-container" with "current-plan".
    /// </summary>
    private static void AddCurrentPlanLabel(RenderTreeBuilder builder, int sequence, string containerClass,
        string labelClass, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", containerClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", labelClass);
        builder.AddContent(4, text);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private static void AddButton(RenderTreeBuilder builder, int sequence, string buttonClass, string text,
        EventCallback<MouseEventArgs> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "button-container");
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "class", buttonClass);
        // Passing an `EventCallback` as the `onclick` attribute makes Blazor attach the handler
        // instead of writing an HTML attribute.
        builder.AddAttribute(4, "onclick", onClick);
        builder.AddContent(5, text);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
