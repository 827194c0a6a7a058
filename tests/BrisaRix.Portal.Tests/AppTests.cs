using Bunit;
using Bunit.TestDoubles;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BrisaRix.Portal.Tests;

public class AppTests
{
    [Fact]
    public void StrangerOnProtectedPageIsSentToLogin()
    {
        using var context = new BunitContext();
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["HttpClientAuthorizedUrls:PortalApi"] = "http://localhost:5100/"
        }).Build();
        context.Services.AddSingleton<IConfigurationSettingsProvider>(new ConfigurationSettingsProvider(configuration));
        context.AddAuthorization();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>().NavigateTo("/");

        context.Render<App>();

        var open = context.JSInterop.VerifyInvoke("open");
        Assert.Equal("/authentication/login", open.Arguments[0]);
        Assert.Equal("_self", open.Arguments[1]);
    }
}
