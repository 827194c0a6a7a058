using BrisaRix.Portal.Stubs.Identity;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace BrisaRix.Portal.Tests.Support;

/// <summary>
/// The program's IAccessTokenProvider (used by the chat hub connection): a fresh access token of
/// the seeded user from the in-process stand-in, or none when signed out.
/// </summary>
public sealed class StubAccessTokenProvider(StubFixture stub, string? username) : IAccessTokenProvider
{
    public ValueTask<AccessTokenResult> RequestAccessToken() => RequestAccessToken(new AccessTokenRequestOptions());

    public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options)
    {
        if (username is null)
        {
            return ValueTask.FromResult(new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, null!, "/authentication/login", null));
        }
        var token = new AccessToken
        {
            Value = stub.App.Services.GetRequiredService<TokenIssuer>().IssueAccessToken(username),
            Expires = DateTimeOffset.UtcNow.AddHours(1),
        };
        return ValueTask.FromResult(new AccessTokenResult(AccessTokenResultStatus.Success, token, null, null));
    }
}
