/*
 * Shows a pricing dialog that lays out a free plan and three paid plans as a feature table, and
 * sends the chosen plan either to a subscription change or to a Stripe checkout. ShowAsync loads
 * the prices from the payment API and then opens the DialogBox, which it reaches through the
 * reference captured while rendering, so the component must have rendered first. The render code
 * pairs each paid plan with a price by position in the list sorted by amount.
 * TrySubscribeUserAsync picks its path from HasActiveSubscription. A localStorage flag makes
 * ShowPricingModalBasedOnUser open the dialog at most once per browser.
 */
using BrisaRix.Common.Shared.Enums;
using BrisaRix.Common.Shared.Request.Payment;
using BrisaRix.Common.Shared.Responses.Payment;
using Microsoft.AspNetCore.Components;
using BrisaRix.Common.ClientServicesContracts;
using static BrisaRix.Common.Shared.ApiRouting.PaymentControllerRoutes;
using Microsoft.JSInterop;
using BrisaRix.Common.Shared.ApiRouting;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using System.Net.Http.Json;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;

namespace BrisaRix.Common.Components.DialogBoxComponent.SubscriptionPlansDialogBox;

public class PremiumPlansDialogBox : ComponentBase
{
    /// <summary>
    /// Unsorted prices as received; ShowAsync replaces the whole list each time it runs.
    /// </summary>
    private List<ResponseOfGetSubscriptionPrice> _subscriptionPrices = new();

    private string _hiddenInputClass = string.Empty;

    [Parameter]
    public string SuccessRoute { get; set; } = "/payment/success";

    /// <summary>
    /// Set by the reference capture in BuildRenderTree, so it stays null until this component has
    /// rendered once.
    /// </summary>
    private DialogBox? _dialogBoxRef;

    /// <summary>
    /// TrySubscribeUserAsync switches this between empty and the hidden class, and sets the
    /// matching message with it.
    /// </summary>
    private string _errorMessageClass = "d-none";

    private string? _errorMessage = string.Empty;

    private string _promoCode = string.Empty;

    private const string HiddenClass = "d-none";

    private const string EmptyPlanCell = "<td class=\"text__primary__red\"></td>";

    private const string IncludedPlanCell = "<td class=\"text__primary__red\"><i class=\"fas fa-check\"></i></td>";

    /// <summary>
    /// Order matters: entry i is shown in table column i + 1 and takes the i-th cheapest price from
    /// SubscriptionPrices.
    /// </summary>
    private static readonly (string Name, UserRoles Role, string ButtonText)[] PaidPlans =
    {
        ("BRONZE", UserRoles.Bronze, "15-DAY FREE TRIAL"),
        ("SILVER", UserRoles.Silver, "15-DAY FREE TRIAL"),
        ("GOLD", UserRoles.Gold, "SUBSCRIBE NOW")
    };

    // FirstIncludedPlan counts the free plan as column 0, followed by the paid plans.
    private static readonly (string Text, string? Note, int FirstIncludedPlan, bool IsOptional)[] Features =
    {
        ("Masterclass (1 per month)", null, 0, false),
        ("Capture The Flag (CTF) - 20 challenges of basic difficulty", "(Release on April 2024)", 0, false),
        ("On-Demand Courses", null, 1, false),
        ("On-Demand Labs", null, 1, false),
        ("Option to purchase industry certification vouchers at a discount", "(Release on May 2024)", 1, false),
        ("CTF (all challenges including basic, medium, and hard)", "(Release on April 2024)", 2, false),
        ("Early access to new courses", "(Release on April 2024)", 2, false),
        ("Weekly Guest Speakers", null, 2, false),
        ("Professional profile on our Jobs Matching engine", null, 2, false),
        ("2 sessions (1-on-1) per month at 30 minute each with an Instructor", "(Release on May 2024)", 2, false),
        ("Live-online classes (1 course per month)", null, 3, false),
        ("4 sessions (1-on-1) per month at 30 minute each with an Instructor", "(Release on May 2024)", 3, false),
        ("Access to event and class recordings, reference materials, and Q&A", "(Release on May 2024)", 3, false),
        ("Unlimited access to instructor team via chat", "(Release on May 2024)", 3, false),
        ("Career coaching services at $125 per hour", "(Coming Soon)", 3, true),
        ("Additional courses at $250 per class", "(Coming Soon)", 3, true)
    };

    [Parameter]
    public IStringLocalizer<PremiumPlansDialogBox> Localizer { get; set; } = null!;
    
    [Inject]
    private IStripeClientService StripeService { get; init; } = null!;

    [Inject]
    private NavigationManager NavManager { get; set; } = null!;

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = null!;

    [Parameter]
    public bool HasActiveSubscription { get; set; }

    /// <summary>
    /// Builds a new list sorted by ascending Amount on every read. With amounts 30, 10 and 20,
    /// BRONZE gets 10, SILVER 20 and GOLD 30.
    /// </summary>
    public List<ResponseOfGetSubscriptionPrice> SubscriptionPrices => _subscriptionPrices.OrderBy(price => price.Amount).ToList();

    public async Task ShowAsync()
    {
        var response = await HttpClient.GetAsync(PaymentControllerRoutes.GetSubscriptionPrices);
        var responseAsJson = await response.Content.ReadAsStringAsync();
        _subscriptionPrices = JsonConvert.DeserializeObject<List<ResponseOfGetSubscriptionPrice>>(responseAsJson)!;

        // The table reads prices at indexes 0 to 2 for the three paid plans, so fewer than three
        // would fail during render. This check stops that before the dialog opens.
        if (SubscriptionPrices.Count < 3)
        {
            throw new ApplicationException($"Cannot render {nameof(PremiumPlansDialogBox)}. Only {SubscriptionPrices.Count} prices received.");
        }

        // The null-conditional skips the show when no render has captured the dialog reference
        // yet.
        _dialogBoxRef?.Show();
    }

    /// <summary>
    /// Item1 is the price id and is used only for checkout. Item2 is the role and is used only for
    /// a plan change.
    /// </summary>
    private async Task TrySubscribeUserAsync((string, UserRoles) subscription)
    {
        if (HasActiveSubscription)
        {
            // An existing subscriber changes plan through a PUT that carries only the target role.
            var requestPayload = new RequestOfManageSubscription { Role = subscription.Item2 };
            var response = await HttpClient.PutAsJsonAsync(PaymentControllerRoutes.ChangeSubscription, requestPayload);
            var responseAsJson = await response.Content.ReadAsStringAsync();
            // A body that deserializes to null falls back to ResponseOfManageSubscription.Empty,
            // so the check below always has an object.
            var responseOfChangeSubscriptionPlan = JsonConvert.DeserializeObject<ResponseOfManageSubscription>(responseAsJson)
                                                   ?? ResponseOfManageSubscription.Empty;

            // Without a payment method the dialog stays open and shows the localized message
            // instead of navigating.
            if(!responseOfChangeSubscriptionPlan.HasPaymentMethod)
            {
                _errorMessageClass = string.Empty;
                _errorMessage = Localizer["You don't have a payment method. Click Cancel Subscription and wait until it ends"];
            }
            else
            {
                _errorMessageClass = HiddenClass;
                await ClearSessionStorageAsync();
                // forceLoad makes a full page reload, so the app starts fresh on the success
                // route.
                NavManager.NavigateTo(SuccessRoute, forceLoad: true);
            }
        }
        else
        {
            // New subscribers start a checkout with the price id. Session storage is cleared after
            // that call returns.
            await StripeService.StartCheckoutSessionAsync(subscription.Item1);
            await ClearSessionStorageAsync();
        }
    }
    
    
    public async Task ShowPricingModalBasedOnUser()
    {
        // Opens only for users without a subscription, and only when the localStorage flag is
        // absent.
        if (!HasActiveSubscription && !await IsModalPricePlanShownAsync(JSRuntime))
        {
            await ShowAsync();
            // The flag is written only after ShowAsync returns. If ShowAsync throws for too few
            // prices, the flag stays unset and a later call tries again.
            await JSRuntime.InvokeVoidAsync("localStorage.setItem", "ModalPricePlanShown", "true");
        }
    }

    private async Task<bool> IsModalPricePlanShownAsync(IJSRuntime jsRuntime)
    {
        var value = await jsRuntime.InvokeAsync<string>("localStorage.getItem", "ModalPricePlanShown");
        // Any non-empty stored value counts as already shown, not only "true".
        return !string.IsNullOrEmpty(value);
    }

    private async Task ClearSessionStorageAsync()
    {
        await JSRuntime.InvokeVoidAsync("sessionStorage.clear");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The DialogBox receives its header and body as RenderFragments built by BuildHeader and
        // BuildBody. These run whenever the DialogBox renders them, so they see the current
        // prices.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dummy-div");
        builder.OpenComponent<DialogBox>(2);
        builder.AddComponentParameter(3, "IsScrollableVertically", false);
        builder.AddComponentParameter(4, "Classes", "premium-modal border-0");
        builder.AddComponentParameter(5, "Header", (RenderFragment)BuildHeader);
        builder.AddComponentParameter(6, "Body", (RenderFragment)BuildBody);
        // Saves the child instance that ShowAsync later calls Show on.
        builder.AddComponentReferenceCapture(7, component => _dialogBoxRef = (DialogBox)component);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h5");
        builder.AddAttribute(1, "class", "fw-bolder");
        builder.AddContent(2, Localizer["Transform Through Learning Paths & Modules"].Value);
        builder.CloseElement();
    }

    private void BuildBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row row-cols-1 row-cols-md-3 g-4 px-3");
        builder.OpenElement(2, "table");
        builder.AddAttribute(3, "class", "table table-borderless  text-center text-light");

        builder.OpenElement(4, "thead");
        builder.OpenElement(5, "tr");
        builder.AddMarkupContent(6, "<th class=\"col-sm-4\"></th>");
        builder.OpenElement(7, "th");
        builder.AddAttribute(8, "class", "col-sm-2 table-head");
        builder.AddContent(9, Localizer["FREE"].Value);
        builder.CloseElement();
        // Each loop pass reuses the same sequence numbers. Blazor expects this, because the
        // numbers mark source positions, not individual elements.
        for (var planIndex = 0; planIndex < PaidPlans.Length; planIndex++)
        {
            builder.OpenElement(10, "th");
            builder.AddAttribute(11, "class", "col-sm-2 table-head");
            builder.AddContent(12, PaidPlans[planIndex].Name);
            builder.AddMarkupContent(13, "<br>");
            builder.AddContent(14, "$");
            // Works with the same sort order as the button row below, so each plan's header price
            // matches the price id its button sends.
            builder.AddContent(15, SubscriptionPrices[planIndex].Amount);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(16, "tbody");
        foreach (var feature in Features)
        {
            builder.OpenElement(17, "tr");
            builder.OpenElement(18, "td");
            builder.AddAttribute(19, "class", "text-start");
            // The feature text is also the localization key, and the note below is looked up the
            // same way.
            builder.AddContent(20, Localizer[feature.Text].Value);
            if (feature.Note is not null)
            {
                builder.AddContent(21, " ");
                builder.OpenElement(22, "span");
                builder.AddAttribute(23, "class", "text__primary__red");
                builder.AddContent(24, Localizer[feature.Note].Value);
                builder.CloseElement();
            }
            if (feature.IsOptional)
            {
                builder.AddMarkupContent(25, "<br>");
                builder.OpenElement(26, "b");
                builder.AddMarkupContent(27, "<input type=\"checkbox\" disabled> ");
                builder.AddContent(28, Localizer["I want to include it"].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            // The <= gives one cell for the free column plus one per paid plan, four in all. A
            // feature with FirstIncludedPlan 2 gets blank cells for FREE and BRONZE and checkmarks
            // for SILVER and GOLD.
            for (var planIndex = 0; planIndex <= PaidPlans.Length; planIndex++)
            {
                builder.AddMarkupContent(29, planIndex < feature.FirstIncludedPlan ? EmptyPlanCell : IncludedPlanCell);
            }
            builder.CloseElement();
        }

        builder.OpenElement(30, "tr");
        // Blank cells under the feature column and the free column, so the buttons line up with
        // the paid plan columns.
        builder.AddMarkupContent(31, "<td></td><td class=\"col-sm-2\"></td>");
        for (var planIndex = 0; planIndex < PaidPlans.Length; planIndex++)
        {
            // A per-pass copy for the lambda. Capturing planIndex itself would leave every button
            // holding the final value 3, which is out of range.
            var index = planIndex;
            builder.OpenElement(32, "td");
            builder.AddAttribute(33, "class", "col-sm-2 table-head subscribe-btn");
            // An EventCallback created with this as receiver re-renders the component once the
            // handler finishes, so a changed error state takes effect.
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => TrySubscribeUserAsync((SubscriptionPrices[index].PriceId, PaidPlans[index].Role))));
            builder.AddContent(35, Localizer[PaidPlans[index].ButtonText].Value);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Closes the table and then the outer row div opened at the top of BuildBody.
        builder.CloseElement();
        builder.CloseElement();
    }
}
