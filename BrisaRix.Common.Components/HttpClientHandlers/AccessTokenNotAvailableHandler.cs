using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace BrisaRix.Common.Components.HttpClientHandlers;

/// <summary>
/// Wraps the token handler: when no access token can be had (signed out or expired), the browser
/// is sent to sign in instead of the request failing with an exception.
/// </summary>
public class AccessTokenNotAvailableHandler : DelegatingHandler
{
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        try
        {
            return await base.SendAsync(request, cancellationToken);
        }
        catch (AccessTokenNotAvailableException exception)
        {
            exception.Redirect();
            throw;
        }
    }
}
