/*
 * Shows a confirmation dialog for cancelling the current user's subscription and carries out the
 * cancellation when the user confirms. On initialization it fetches subscription information to
 * learn whether the subscription is trialing; the confirm button later runs
 * CancelSubscriptionAsync, which combines that flag with the cascaded user data to choose between
 * an immediate DELETE and a PUT that cancels at period end, then reloads the home page on the
 * upgrade tab. Callers open the dialog through ShowAsync, which works only after rendering has
 * captured the DialogBox reference.
 */
using System.Net.Http.Json;
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components;

public class CancelSubscriptionDialogBox : ComponentBase
{

    [Inject]
    protected IStringLocalizer<CancelSubscriptionDialogBox> Localizer { get; set; } = default!;

    [CascadingParameter]
    private ResponseOfGetUser UserProperties { get; set; } = ResponseOfGetUser.Empty;

    [Inject]
    protected NavigationManager NavManager { get; set; } = default!;

    [Inject]
    private HttpClient HttpClient { get; init; } = default!;

    private const string HiddenClass = "d-none";
    private bool _isSubscriptionStatusTrialing;
    /// <summary>
    /// Set to CancelSubscriptionAsync in OnInitializedAsync; the confirm button's onclick callback
    /// is built from whatever this holds when the dialog body renders.
    /// </summary>
    private Func<Task>? _confirmSubscriptionCancellation;
    private DialogBox? _dialogBoxRef;
    protected override async Task OnInitializedAsync()
    {
        // A null response body falls back to ResponseOfManageSubscriptionOnPortal.Empty, so the
        // trial flag read next comes from a non-null object.
        var subscriptionInformation = await HttpClient.GetFromJsonAsync<ResponseOfManageSubscriptionOnPortal>(
            BrisaRix.Portal.Shared.Routing.ApiRouting.PaymentControllerRoutes.GetSubscription)
            ?? ResponseOfManageSubscriptionOnPortal.Empty;
        _isSubscriptionStatusTrialing = subscriptionInformation.IsSubscriptionStatusTrialing;
        _confirmSubscriptionCancellation += CancelSubscriptionAsync;
    }

    private async Task CancelSubscriptionAsync()
    {
        _dialogBoxRef?.CloseAsync();

        // An active subscription that is trialing is cancelled at once with DELETE; every other
        // case sends a PUT with CancelAtPeriodEnd set to true to the period-end route.
        if (UserProperties.HasActiveSubscription && _isSubscriptionStatusTrialing)
        {
            await HttpClient.DeleteAsync(BrisaRix.Portal.Shared.Routing.ApiRouting.PaymentControllerRoutes.CancelSubscription);
        }
        else
        {
            BrisaRix.Portal.Shared.Request.PaymentController.RequestOfManageSubscription request = new() { CancelAtPeriodEnd = true };
            await HttpClient.PutAsJsonAsync(BrisaRix.Portal.Shared.Routing.ApiRouting.PaymentControllerRoutes.CancelSubscriptionAtPeriodEnd,
            request);
        }

        // forceLoad reloads the whole app from the server, so the cascaded user data is built
        // again instead of reusing the stale copy.
        NavManager.NavigateTo(Routing.ClientRouting.HomeWithUpgradeTabRoute, forceLoad: true);
    }

    public async Task ShowAsync()
    {
        // Does nothing until the DialogBox reference has been captured during rendering.
        _dialogBoxRef?.Show();
    }

    public async Task CloseAsync()
    {
        _dialogBoxRef?.CloseAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dummy-div");
        builder.AddAttribute(2, "b-ujhmuffmvx");

        builder.OpenComponent<DialogBox>(3);
        builder.AddComponentParameter(4, "Classes", "delete-modal");
        builder.AddAttribute(5, "Header", (RenderFragment)(header =>
        {
            header.OpenElement(6, "h4");
            header.AddAttribute(7, "b-ujhmuffmvx");
            header.AddContent(8, Localizer["Confirmation"].Value);
            header.CloseElement();
        }));
        builder.AddAttribute(9, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(10, "p");
            body.AddAttribute(11, "class", "fs-6 fw-light");
            body.AddAttribute(12, "b-ujhmuffmvx");
            body.AddContent(13, Localizer["Are you sure you want to cancel the subscription? By doing so, you will limit your access to premium content and courses."].Value);
            body.CloseElement();

            body.AddMarkupContent(14, "\n        ");

            body.OpenElement(15, "button");
            body.AddAttribute(16, "class", "btn galrizo-btn-red");
            body.AddAttribute(17, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, _confirmSubscriptionCancellation!));
            body.AddAttribute(18, "b-ujhmuffmvx");
            body.AddContent(19, Localizer["Cancel Subscription"].Value);
            body.CloseElement();

            body.AddMarkupContent(20, "\n        ");

            body.OpenElement(21, "button");
            body.AddAttribute(22, "class", "btn galrizo-btn-outline-red main__text__color");
            body.AddAttribute(23, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(_dialogBoxRef!.CloseAsync)));
            body.AddAttribute(24, "b-ujhmuffmvx");
            body.AddContent(25, Localizer["Close"].Value);
            body.CloseElement();
        }));
        // Stores the DialogBox instance once it exists; ShowAsync, CloseAsync,
        // CancelSubscriptionAsync and the Close button all go through this reference.
        builder.AddComponentReferenceCapture(26, reference => _dialogBoxRef = (DialogBox)reference);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
