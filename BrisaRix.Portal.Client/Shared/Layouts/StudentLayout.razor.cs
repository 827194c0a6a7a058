/*
 * Layout for student pages that sends Company-role users to /hire-now and loads the signed-in
 * user's profile. For users flagged as new company users, it forces a single full page reload.
 * Each time parameters are set, it awaits the cascaded authentication state and ignores a state
 * instance it has already handled. When the user is authenticated, it fetches the user response. A
 * localStorage flag named pageReloaded records that the reload happened, so the next pass clears
 * Loading instead of reloading again.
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
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Client.Shared.Layouts;

public partial class StudentLayout : LayoutComponentBase, IDisposable
{
    private bool Loading = true;
    [CascadingParameter]
    public Task<AuthenticationState> AuthStateTask { get; set; } = null!;
    [Inject] private IJSRuntime JsRuntime { get; init; }
    [Inject] private NavigationManager NavManager { get; init; }
    [Inject] private HttpClient HttpClient { get; set; } = null!;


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
        if (authState.User.IsInRole("Company"))
        {
            NavManager.NavigateTo("/hire-now");
        }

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

            // For a new user, the first visit sets the flag, clears sessionStorage and reloads.
            // Example: the flag is absent, so it is set to "true" and the page reloads. After the
            // reload it reads "true", so Loading becomes false.
            if (!_getUserResponse!.IsNewCompanyUser)
            {
                Loading = false;
            }
            else
            {
                if (!await IsPageReloaded())
                {
                    await MarkPageReloaded();

                    await JsRuntime.InvokeVoidAsync("sessionStorage.clear");
                    await JsRuntime.InvokeVoidAsync("location.reload", true);
                    // Returning here leaves Loading unchanged while the browser performs the
                    // reload.
                    return;
                }
                else
                {
                    Loading = false;
                }
            }
        }
        else
        {
            _getUserResponse = null;
        }
    }

    private async Task<bool> IsPageReloaded()
    {
        // Only a stored value that bool.TryParse reads as true counts. A missing key (null), an
        // empty string or unparseable text gives false. Example: "True" counts, "yes" does not.
        var storedReload = await JsRuntime.InvokeAsync<string>("localStorage.getItem", "pageReloaded");
        bool parsedResult;
        return !String.IsNullOrEmpty(storedReload) && bool.TryParse(storedReload, out parsedResult) && parsedResult;
    }

    private async Task MarkPageReloaded()
    {
        await JsRuntime.InvokeVoidAsync("localStorage.setItem", "pageReloaded", "true");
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
