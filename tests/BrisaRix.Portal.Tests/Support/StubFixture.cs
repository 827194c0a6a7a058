using System.Net.Http.Headers;
using BrisaRix.Portal.Stubs;
using BrisaRix.Portal.Stubs.Identity;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace BrisaRix.Portal.Tests.Support;

/// <summary>
/// Runs the stand-in API and sign-in server in-process on a free loopback port, one per test
/// class (IClassFixture), so each class starts from the seed data.
/// </summary>
public sealed class StubFixture : IAsyncLifetime
{
    public WebApplication App { get; private set; } = null!;

    public string BaseUrl { get; private set; } = string.Empty;

    public UserStore Users => App.Services.GetRequiredService<UserStore>();

    public async Task InitializeAsync()
    {
        App = StubServer.Build(["--urls", "http://127.0.0.1:0"]);
        await App.StartAsync();
        var address = App.Services.GetRequiredService<IServer>().Features
            .Get<IServerAddressesFeature>()!.Addresses.First();
        BaseUrl = address.TrimEnd('/') + "/";
    }

    public async Task DisposeAsync() => await App.DisposeAsync();

    /// <summary>
    /// A client of the API that sends the access token of the seeded user, or none for null.
    /// </summary>
    public HttpClient ClientFor(string? username)
    {
        var client = new HttpClient { BaseAddress = new Uri(BaseUrl) };
        if (username is not null)
        {
            var token = App.Services.GetRequiredService<TokenIssuer>().IssueAccessToken(username);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        return client;
    }
}
