/*
 * Layout for company pages that sends users without the Company role to /home and loads the
 * signed-in user's profile from the user API. Each time parameters are set, it awaits the cascaded
 * authentication state and does nothing more if that same state instance was already handled.
 * Otherwise it stores the principal. For an authenticated user it then fetches the user response
 * and clears the loading flag.
 */
using System;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Threading.Tasks;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Shared.Layouts;

public partial class CompanyLayout : LayoutComponentBase, IDisposable
{
    /// <summary>
    /// Starts true and is set to false only after an authenticated user's profile request
    /// completes; an unauthenticated state leaves it as it was.
    /// </summary>
    private bool Loading = true;

    [CascadingParameter]
    public Task<AuthenticationState> AuthStateTask { get; set; } = null!;

    [Inject] private HttpClient HttpClient { get; set; } = null!;
    [Inject] private NavigationManager NavManager { get; init; }

    private ResponseOfGetUser? _getUserResponse;
    private AuthenticationState? _currentAuthState;
    private Action _requestUserAction;

    protected override void OnInitialized()
    {
        _requestUserAction += OnRequestUserAction;
    }

    protected override async Task OnParametersSetAsync()
    {
        var authState = await AuthStateTask;
        if(!authState.User.IsInRole("Company"))
        {
            NavManager.NavigateTo("/home");
        }

        // Blazor can call this hook repeatedly with the same state, and the reference comparison
        // skips a repeated HTTP request for an unchanged state.
        if (ReferenceEquals(_currentAuthState, authState))
        {
            return;
        }

        _currentAuthState = authState;
        var newClaimsPrincipal = authState.User;
        _currentClaimsPrincipal = newClaimsPrincipal;

        if (_currentClaimsPrincipal.Identity?.IsAuthenticated ?? false)
        {
            await RequestUserToServer();
            Loading = false;
        }
        else
        {
            _getUserResponse = null;
        }
    }

    private ClaimsPrincipal? _currentClaimsPrincipal;

    private async Task RequestUserToServer()
    {
        if (_currentClaimsPrincipal != null)
        {
            var getUserResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetUser>(Portal.Shared.Routing.ApiRouting.UserControllerRoutes.GetUser());
            _getUserResponse = getUserResponse;

            await InvokeAsync(StateHasChanged);
        }
    }

    private async void OnRequestUserAction()
    {
        await RequestUserToServer();
    }

    public void Dispose()
    {
        _requestUserAction -= OnRequestUserAction;
    }
}
