/*
 * Client side of the payment flow, calling the portal's payment API over HttpClient. Checkout
 * posts to the API to create a session, then fetches the publishable key and passes it to
 * StripeInterop, whose RedirectToCheckoutAsync gets the session id. A failed POST is logged, and
 * the method returns without redirecting or throwing. The remaining methods read price data or
 * send a subscription change and return the parsed reply.
 */
using System.Net.Http.Json;
using BrisaRix.Common.ClientServicesContracts;
using BrisaRix.Common.Components.JavascriptInterop;
using BrisaRix.Common.Shared.Responses.Payment;
using BrisaRix.Ctf.Shared.Enums;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Request.PaymentController;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace BrisaRix.Portal.Client.Services;

public class StripeClientService : IPortalStripeClientService
{
    private readonly HttpClient _httpClient;
    private readonly IJSRuntime _jsRuntime;
    private readonly ILogger<StripeClientService> _logger;

    public StripeClientService(
        HttpClient client,
        IJSRuntime jsRuntime,
        ILogger<StripeClientService> logger
    )
    {
        _httpClient = client;
        _jsRuntime = jsRuntime;
        _logger = logger;
    }

    public async Task StartCheckoutSessionAsync(string priceId)
    {
        var url = ApiRouting.PaymentControllerRoutes.ProceedCheckout();
        
        // The anonymous object serializes as the priceId plus a fixed type of "subscription".
        using var response = await _httpClient.PostAsJsonAsync(url, new { priceId = priceId, type = "subscription" });

        if (!response.IsSuccessStatusCode)
        {
            var error = await response.Content.ReadAsStringAsync();

            // Double quotes are stripped so a JSON string body logs as plain text; e.g. a body of
            // "Invalid price" with its quotes logs as Invalid price.
            _logger.LogError(error.Replace("\"", ""));
            return;
        }
        var responseOfCreateCheckout = await response.Content.ReadFromJsonAsync<ResponseOfCreateCheckout>();
        
        // Checks user subscription status
        if(ReferenceEquals(responseOfCreateCheckout.Status, StripeSubscriptionStatus.Active))
        {
            // An already active subscription is logged and shown in a browser alert, and no
            // checkout starts.
            _logger.LogInformation("The user is already premium");
            await _jsRuntime.InvokeVoidAsync("alert", "The user is already premium");
        }
        else if (responseOfCreateCheckout.Status.Name == StripeSubscriptionStatus.JustCreated.Name)
        {
            // Checks user that doesnt have active subscription in our server
            // Redirect for a checkout interface
            var key = await _httpClient.GetFromJsonAsync<string>(ApiRouting.PaymentControllerRoutes.GetPublishableKey());
            // The key is fetched only in this branch, after the API reports a just-created
            // session, so other statuses never reach the key endpoint.
            var stripeInterop = new StripeInterop(_jsRuntime, key);
            await stripeInterop.RedirectToCheckoutAsync(responseOfCreateCheckout.SessionId);
        }
        else
        {
            // Any other status is only logged as a warning, and no redirect happens.
            _logger.LogWarning($"User subscription status: {responseOfCreateCheckout.Status.Name}.");
        }
    }

    /// <summary>
    /// Unlike StartCheckoutSessionAsync, this skips the status check and redirects whenever the
    /// POST succeeds.
    /// </summary>
    public async Task StartDynamicCheckoutSessionAsync(RequestOfPortalDynamicCheckoutSession request)
    {
        var url = ApiRouting.PaymentControllerRoutes.ProceedDynamicCheckout();
        using var response = await _httpClient.PostAsJsonAsync(url, request);

        if (!response.IsSuccessStatusCode)
        {
            var error = await response.Content.ReadAsStringAsync();
            _logger.LogError(error.Replace("\"", ""));
            return;
        }

        var responseOfCreateCheckout = await response.Content.ReadFromJsonAsync<ResponseOfCreateCheckout>();
        var key = await _httpClient.GetFromJsonAsync<string>(ApiRouting.PaymentControllerRoutes.GetPublishableKey());
        var stripeInterop = new StripeInterop(_jsRuntime, key);
        await stripeInterop.RedirectToCheckoutAsync(responseOfCreateCheckout.SessionId);
    }

    public async Task<ResponseOfGetStripePrice> GetSubscriptionPriceAsync(string paymentInterval)
    {
        return await _httpClient.GetFromJsonAsync<ResponseOfGetStripePrice>(ApiRouting.PaymentControllerRoutes.GetPrice(paymentInterval));
    }

    public async Task<List<ResponseOfGetPortalSubscriptionPrice>> GetSubscriptionDetailsAsync()
    {
        // Prices come back sorted by Amount ascending; e.g. amounts 30, 10, 20 return as 10, 20,
        // 30.
        return (await  _httpClient.GetFromJsonAsync<List<ResponseOfGetPortalSubscriptionPrice>>(ApiRouting.PaymentControllerRoutes.GetSubscriptionPricesAndFreeTrialInDays))
            .OrderBy(price => price.Amount).ToList();
    }

    public async Task<ResponseOfManageSubscriptionOnPortal> UpdateSubscriptionAsync(RequestOfManageSubscription request)
    {
        // The body is parsed whatever the status code, using Newtonsoft; a JSON null body yields
        // ResponseOfManageSubscriptionOnPortal.Empty.
        var response = await _httpClient.PutAsJsonAsync(ApiRouting.PaymentControllerRoutes.ChangeSubscription, request);
        var jsonResponse = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<ResponseOfManageSubscriptionOnPortal>(jsonResponse) ?? ResponseOfManageSubscriptionOnPortal.Empty;
    }
}
