using BrisaRix.Common.ClientServicesContracts;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Request.PaymentController;
using System.Collections.Generic;

namespace BrisaRix.Portal.Client.Interfaces;

/// <summary>
/// Adds subscription operations on top of the base Stripe client contract.
/// </summary>
public interface IPortalStripeClientService : IStripeClientService
{
    /// <summary>
    /// For the subscription model toggle, starts the dynamic checkout session.
    /// </summary>
    Task StartDynamicCheckoutSessionAsync(RequestOfPortalDynamicCheckoutSession requestOfDynamicCheckoutSession);
    /// <summary>
    /// Gets all subscriptions values
    /// </summary>
    Task<List<ResponseOfGetPortalSubscriptionPrice>> GetSubscriptionDetailsAsync();
    /// <summary>
    /// Changes an existing subscription and returns the outcome.
    /// </summary>
    Task<ResponseOfManageSubscriptionOnPortal> UpdateSubscriptionAsync(RequestOfManageSubscription request);
}
