/*
 * Picks the HTTP client for a call: the given client when the user is authenticated, otherwise a
 * new client from the factory registered under the name UnauthorizedPortalHttpClient.
 */
using BrisaRix.Portal.Client.Interfaces;

namespace BrisaRix.Portal.Client.Extensions;

public static class HttpClientExtensions
{
    public static HttpClient GetHttpClient(this HttpClient client, IUserAuthHelper userAuthHelper,
        IHttpClientFactory httpClientFactory)
    {
        return userAuthHelper.IsUserAuthenticated() is false
            ? httpClientFactory.CreateClient("UnauthorizedPortalHttpClient")
            : client;
    }
}
