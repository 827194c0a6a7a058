/*
 * Shows the signed-in user's subscription state in a Blazor profile component and turns that state
 * into CSS class strings and localized labels. Each time parameters are set, it loads subscription
 * details from the payment API and combines them with the first role of the cascaded user.
 * Computed properties map these fields to "d-none", "disabled" or empty strings for the markup.
 * Button handlers toggle the options panel or open the plans and cancellation dialogs through
 * component references.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Profile;

public partial class SubscriptionInformation
{

    /// <summary>
    /// Holds the Empty value until a parent cascades a user.
    /// </summary>
    [CascadingParameter] private ResponseOfGetUser UserProperties { get; set; } = ResponseOfGetUser.Empty;

    private const string HiddenClass = "d-none";
    private SubscriptionPlansDialogBox.PremiumPlansDialogBox? _premiumPlansDialogBoxRef;
    private string _hiddenEditBtn = string.Empty;
    /// <summary>
    /// The options panel starts hidden and the edit button visible. ShowOptions and HideOptions
    /// always set these two fields as a pair.
    /// </summary>
    private string _hiddenOptions = HiddenClass;
    private string _subscriptionPlan = string.Empty;
    private string? _cancellationDateTime;
    private int _trialPendingDays;
    private CancelSubscriptionDialogBox _cancelSubscriptionDialogBox;
    private bool _isCancelingAtPeriodEnd;
    private bool _isSubscriptionStatusTrialing;

    [Inject] private IStringLocalizer<SubscriptionInformation>? Localizer { get; set; }

    [Inject] private NavigationManager? NavManager { get; set; }

    [Inject]
    HttpClient HttpClient { get; init; } = default!;

    private string SetUpgradeSubscriptionText => _subscriptionPlan == "Free access"
        ? $"{Localizer["Subscribe"]}"
        : $"{Localizer["Upgrade Subscription"]}";

    /// <summary>
    /// Disables the buttons when a cancellation is pending, flagged either way.
    /// </summary>
    private string DisableSubscriptionManagementButtons => _isCancelingAtPeriodEnd || !string.IsNullOrEmpty(_cancellationDateTime)
        ? "disabled"
        : string.Empty;

    private string HideManageButtonWhenFree => _subscriptionPlan == "Free access"
        ? HiddenClass
        : string.Empty;

    private string HideCancelSubscriptionBtn => _subscriptionPlan == "Free access"
        ? HiddenClass
        : string.Empty;

    private string HiddenSubscriptionEndDateLabel => _isCancelingAtPeriodEnd || !string.IsNullOrEmpty(_cancellationDateTime)
        ? string.Empty
        : HiddenClass;

    private string HiddenTrialPendingDaysLabel => _isSubscriptionStatusTrialing
        ? string.Empty
        : HiddenClass;

    /// <summary>
    /// Anything below one day, including zero or negative, reads as "Today".
    /// </summary>
    private string DaysPendingText => _trialPendingDays switch
    {
        1 => $" {Localizer["day"]}",
        > 1 => $" {Localizer["days"]}",
        _ => $" {Localizer["Today"]}"
    };

    protected override async Task OnParametersSetAsync()
    {
        // A null response becomes Empty, so the reads below need no null checks.
        var result = await HttpClient.GetFromJsonAsync<ResponseOfManageSubscriptionOnPortal>(ApiRouting.PaymentControllerRoutes.GetSubscription)
                      ?? ResponseOfManageSubscriptionOnPortal.Empty;

        // With no roles, "Free access" is passed on. The properties above compare the mapped
        // result against that text.
        _subscriptionPlan = UserAuthHelper.MapRolePremiumPro(UserProperties.Roles.FirstOrDefault("Free access")!);
        // The cast truncates, so 1.9 days gives 1 ("day") and 0.5 gives 0 ("Today"). A null
        // TrialEnd also yields 0.
        _trialPendingDays = (int)((result.TrialEnd - DateTime.Now)?.TotalDays ?? 0);
        _cancellationDateTime = result.CancelAt?.ToShortDateString();
        _isCancelingAtPeriodEnd = result.IsCancelingAtPeriodEnd;
        _isSubscriptionStatusTrialing = result.IsSubscriptionStatusTrialing;
    }

    private void ShowOptions()
    {
        // Opening is blocked only when both cancellation flags are set.
        if (_isCancelingAtPeriodEnd && !string.IsNullOrEmpty(_cancellationDateTime)) return;

        _hiddenEditBtn = HiddenClass;
        _hiddenOptions = string.Empty;
    }

    private void HideOptions()
    {
        _hiddenEditBtn = string.Empty;
        _hiddenOptions = HiddenClass;
    }

    private async void ShowSubscriptionsModalAsync()
    {
        await _premiumPlansDialogBoxRef?.ShowAsync();
    }

    private void ShowCancelSubscriptionDialog()
    {
        _cancelSubscriptionDialogBox?.ShowAsync();
    }
}
