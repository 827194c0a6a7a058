/*
 * Serves as the /premium-plans page and wraps a DialogBox whose body is the PricingCards
 * component. Subscription prices are fetched once when the component initializes. The dialog
 * reference is captured during render so ShowAsync can open it later. TrySubscribeUserAsync
 * chooses between starting a checkout session and changing an existing subscription, and shows or
 * hides an error message through a CSS class.
 */
namespace BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;

using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using BrisaRix.Common.Components.DialogBoxComponent;
using Portal.Client.Interfaces;
using Portal.Client.Routing;
using Portal.Client.Services;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.PaymentController;
using BrisaRix.Portal.Shared.Responses.PaymentController;

[Route("/premium-plans")]
public partial class PremiumPlansDialogBox : ComponentBase
{
    /// <summary>
    /// Assigned to ErrorMessageClass to hide the error; an empty class shows it.
    /// </summary>
    private const string HiddenClass = "d-none";
    /// <summary>
    /// Null until the first render captures the DialogBox, so ShowAsync does nothing if called
    /// before then.
    /// </summary>
    private DialogBox? _dialogBoxRef;

    [Inject] protected IStringLocalizer<PremiumPlansDialogBox> Localizer { get; set; } = default!;
    [Inject] protected IUserAuthHelper UserAuthHelper { get; init; } = default!;
    [Inject] protected IPortalStripeClientService PortalStripeService { get; init; } = default!;
    [Inject] protected NavigationManager NavManager { get; set; } = default!;
    [Inject] private IClientStorageManager ClientStorageManager { get; set; } = null!;
    [Inject] private IConfigurationSettingsProvider SettingsProvider { get; init; } = default!;

    protected List<ResponseOfGetPortalSubscriptionPrice> SubscriptionPricesAndFreeTrialInDays { get; private set; } = new();
    protected string ErrorMessageClass { get; set; } = HiddenClass;
    protected string ErrorMessage { get; set; } = string.Empty;

    protected override async Task OnInitializedAsync()
    {
        // Runs once per instance; the fetched list replaces the empty default as a whole.
        SubscriptionPricesAndFreeTrialInDays = await PortalStripeService.GetSubscriptionDetailsAsync();
    }

    public async Task ShowAsync()
    {
        _dialogBoxRef?.Show();
    }
    protected async Task TrySubscribeUserAsync((string, UserRoles) subscription)
    {
        // Only the exact subscription name "Free access" takes the checkout route; every other
        // name goes to the update branch.
        if (UserAuthHelper.GetUserSubscriptionName() == "Free access")
        {
            // Item1 is the price id. Session storage is cleared only after the checkout call
            // returns, so an exception here leaves storage untouched.
            await PortalStripeService.StartCheckoutSessionAsync(subscription.Item1);
            await ClientStorageManager.ClearSessionStorageAsync();
        }
        else
        {
            // This branch sends only the role from Item2; the price id is not used.
            RequestOfManageSubscription request = new() { Role = subscription.Item2 };

            ResponseOfManageSubscriptionOnPortal response = await PortalStripeService.UpdateSubscriptionAsync(request);

            // Without a payment method, the error is made visible and the user stays on the page
            // with storage intact.
            if (!response.HasPaymentMethod)
            {
                ErrorMessageClass = string.Empty;
                ErrorMessage = Localizer["You don't have a payment method. Click Cancel Subscription and wait until it ends"];
            }
            else
            {
                ErrorMessageClass = HiddenClass;

                await ClientStorageManager.ClearSessionStorageAsync();
                // Passing true for forceLoad bypasses client-side routing, so the browser loads
                // the success page from the server.
                NavManager.NavigateTo("/payment/success", true);
            }
        }
    }

    /// <summary>
    /// planName is inserted without escaping; "Pro" gives the upgrade-tab route followed by
    /// ?selectedPlan=Pro.
    /// </summary>
    private string GetPricingUrl(string planName)
    {
        return $"{ClientRouting.HomeWithUpgradeTabRoute}?selectedPlan={planName}";
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "dummy-div");
        __builder.AddAttribute(2, "b-onk8br96i4");
        __builder.OpenComponent<BrisaRix.Common.Components.DialogBoxComponent.DialogBox>(3);
        __builder.AddComponentParameter(4, "IsScrollableVertically", false);
        __builder.AddComponentParameter(5, "Classes", "premium-modal border-0");
        __builder.AddAttribute(6, "Body", (RenderFragment)((__builder2) => {
            __builder2.OpenElement(7, "div");
            __builder2.AddAttribute(8, "class", "p-5");
            __builder2.AddAttribute(9, "b-onk8br96i4");
            __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Pricing.PricingCards>(10);
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }
        ));
        // The reference capture has to follow the component's parameters, because
        // RenderTreeBuilder rejects attributes added after it. The field is set once the DialogBox
        // instance exists.
        __builder.AddComponentReferenceCapture(11, (__value) => {
            _dialogBoxRef = (BrisaRix.Common.Components.DialogBoxComponent.DialogBox?)__value;
        }
        );
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
