/*
 * Checks that the root App component routes by sign-in state. A visitor with no user is sent to
 * the login page through a JS "open" call with the "_self" target. A signed-in user who lands on
 * the index, or on a page meant for another role, is redirected to /home.
 */
using Bunit;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Tests;

public class AppTests : IClassFixture<StubFixture>
{
    private readonly StubFixture _stub;

    public AppTests(StubFixture stub) => _stub = stub;

    [Fact]
    public void StrangerOnProtectedPageIsSentToLogin()
    {
        using var context = PortalContext.Create(_stub, null);
        context.Services.GetRequiredService<NavigationManager>().NavigateTo("/");

        context.Render<App>();

        var open = context.JSInterop.VerifyInvoke("open");
        Assert.Equal("/authentication/login", open.Arguments[0]);
        Assert.Equal("_self", open.Arguments[1]);
    }

    [Theory]
    [InlineData("/")]
    [InlineData("/configuration/banner-settings")]
    public void SignedInUserIsSentHomeFromTheIndexOrAPageOfAnotherRole(string path)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var navigation = context.Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo(path);
        var visited = new List<string>();
        // Only the first recorded location change is checked, so any navigation after the move to
        // /home does not affect the result.
        navigation.LocationChanged += (_, args) => visited.Add(new Uri(args.Location).AbsolutePath);

        context.Render<App>();

        Assert.Equal("/home", visited.First());
    }
}
