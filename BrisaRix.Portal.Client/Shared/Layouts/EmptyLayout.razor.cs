/*
 * Minimal layout that loads the signed-in user's profile once on initialization and offers a
 * sign-out handler. RequestUserToServer awaits the cascaded authentication state. It returns early
 * when that state instance was already processed, or when the user is not authenticated, logging
 * an error in the latter case. Otherwise it fetches the user response and triggers a re-render.
 * BeginSignOut clears two localStorage flags, records sign-out state, then navigates to the logout
 * endpoint.
 */
using System;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Threading.Tasks;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using BrisaRix.Portal.Client.Services;

namespace BrisaRix.Portal.Client.Shared.Layouts;

public partial class EmptyLayout : LayoutComponentBase
{
    [CascadingParameter] public Task<AuthenticationState> AuthStateTask { get; set; } = null!;
    [Inject] private HttpClient HttpClient { get; set; } = null!;
    [Inject] private ILogger<EmptyLayout> Logger { get; init; }
    [Inject] private SignOutSessionStateManager SignOutManager { get; init; }
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; init; }
    [Inject] private IStringLocalizer<EmptyLayout> Localizer { get; set; } = null!;

    private ResponseOfGetUser? _getUserResponse;
    private AuthenticationState? _currentAuthState;

    private async Task RequestUserToServer()
    {
        var authenticationStateProvider = await AuthStateTask;
        // The awaited state is compared by reference, so a repeated call with an unchanged state
        // makes no second request.
        if (ReferenceEquals(_currentAuthState, authenticationStateProvider))
        {
            return;
        }
        _currentAuthState = authenticationStateProvider;

        _currentClaimsPrincipal = authenticationStateProvider.User;

        if (_currentClaimsPrincipal.Identity?.IsAuthenticated != true)
        {
            Logger.LogError("User is not logged In");
            return;
        }

        if (_currentClaimsPrincipal == null)
        {
            Logger.LogError("Claims are null");
            return;
        }

        var getUserResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetUser>(Portal.Shared.Routing.ApiRouting.UserControllerRoutes.GetUser());
        _getUserResponse = getUserResponse;
        await InvokeAsync(StateHasChanged);
    }

    private ClaimsPrincipal? _currentClaimsPrincipal;

    private async Task BeginSignOut(MouseEventArgs args)
    {
        // Removing pageReloaded lets StudentLayout's one-time reload for new company users happen
        // again after the next sign-in; ModalPricePlanShown is reset the same way.
        await JSRuntime.InvokeVoidAsync("localStorage.removeItem", "ModalPricePlanShown");
        await JSRuntime.InvokeVoidAsync("localStorage.removeItem", "pageReloaded");
        // SetSignOutState runs before NavigateToLogout so the authentication logout page accepts
        // the request as one started by the app.
        await SignOutManager.SetSignOutState();
        Navigation.NavigateToLogout("/authentication/logout");
    }

    protected override async Task OnInitializedAsync()
    {
       await RequestUserToServer();
    }
}
