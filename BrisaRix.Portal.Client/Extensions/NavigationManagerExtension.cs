/*
 * Sends the user to the sign-in page at /authentication/login and passes the current URI as the
 * return URL, so the authentication flow can bring them back to the page they were on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace BrisaRix.Portal.Client.Extensions;

public static class NavigationManagerExtension
{
    public static void NavigateToLoginWithReturnUrl(this NavigationManager navigationManager)
    {
        var returnUrl = navigationManager.Uri;
        var interactiveRequestOptions = new InteractiveRequestOptions
        {
            Interaction = InteractionType.SignIn,
            ReturnUrl = returnUrl,
        };
        navigationManager.NavigateToLogin(
            "/authentication/login", interactiveRequestOptions);
    }
}
