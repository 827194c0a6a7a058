using System.Net.Http.Headers;

namespace BrisaRix.Portal.Tests.Support;

/// <summary>
/// Sets the access token on every request, as the program's AuthorizationMessageHandler does: a
/// header that a component sets itself (SkillSection sends a bare "Bearer") is overwritten. A
/// signed-out context has no token and leaves requests as they are.
/// </summary>
public sealed class BearerHandler(AuthenticationHeaderValue? token) : DelegatingHandler(new HttpClientHandler())
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (token is not null)
        {
            request.Headers.Authorization = token;
        }
        return base.SendAsync(request, cancellationToken);
    }
}
