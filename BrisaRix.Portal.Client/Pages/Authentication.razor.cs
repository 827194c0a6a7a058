/*
 * Runs the remote sign-in and sign-out flow at /authentication/{action}. The route segment picks
 * the step that RemoteAuthenticatorView runs, and the paths it uses are built in OnInitialized
 * before the first render. A successful sign-in sends a PUT to record the login, sign-out leads
 * back to the login route, and both login waiting states show a loading page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Shared.Layouts;
using System.Net.Http.Json;
using BrisaRix.Portal.Shared.Routing;
namespace BrisaRix.Portal.Client.Pages;

[Layout(typeof(IndexLayout))]
[Route("/authentication/{action}")]
public class Authentication : ComponentBase
{
    private RemoteAuthenticationApplicationPathsOptions _options = null!;

    [Parameter]
    public string Action { get; set; }

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;

    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    protected override void OnInitialized()
    {
        // Sign-in uses the default login path.
        _options = new()
        {
            LogInPath = RemoteAuthenticationDefaults.LoginPath,
        };
    }

    /// <summary>
    /// Sends an empty JSON object with PUT to the login-records route; the response is awaited but
    /// never checked or read.
    /// </summary>
    private async Task UpdateZohoRecordsAsync()
    {
        await HttpClient.PutAsJsonAsync(ApiRouting.ZohoControllerRoutes.UpdateLoginRecords(), new { });

    }

    private void RedirectToLogin()
    {
        Navigation.NavigateTo("/authentication/login");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RemoteAuthenticatorView>(0);
        // Passes the route segment through, for example "login" or "logout-succeeded", so the view
        // knows which step to run.
        builder.AddComponentParameter(1, "Action", Action);
        builder.AddComponentParameter(2, "ApplicationPaths", _options);
        builder.AddComponentParameter(3, "OnLogInSucceeded", EventCallback.Factory.Create<RemoteAuthenticationState>(this, UpdateZohoRecordsAsync));
        // The fragment renders no markup: RedirectToLogin runs when the view renders this state,
        // so reaching that state navigates away.
        builder.AddAttribute(4, "LogOutSucceeded", (RenderFragment)(content => RedirectToLogin()));
        builder.AddAttribute(5, "LoggingIn", (RenderFragment)(content =>
        {
            content.OpenComponent<LoadingPage>(6);
            content.CloseComponent();
        }));
        builder.AddAttribute(7, "CompletingLoggingIn", (RenderFragment)(content =>
        {
            content.OpenComponent<LoadingPage>(8);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
