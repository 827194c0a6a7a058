/*
 * Tests the app shell: role claims from the user factory, the additional-info form, role-based
 * layout redirects, sign-out and the culture selector. Most tests build a PortalContext for a
 * seeded user, or null for nobody. Each test then performs one action and checks
 * NavigationManager.Uri or the JS interop calls that bUnit recorded.
 */
using System.Security.Claims;
using System.Text.Json;
using Bunit;
using BrisaRix.Common.Components;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Pages.Student;
using BrisaRix.Portal.Client.Shared;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication.Internal;
using Microsoft.Extensions.Configuration;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Services;

namespace BrisaRix.Portal.Tests;

public class ShellTests : IClassFixture<StubFixture>
{
    private readonly StubFixture _stub;

    public ShellTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// Gives CustomUserFactory an accessor whose token provider is null; CreateUserAsync is called
    /// here without using it.
    /// </summary>
    private sealed class NoTokens : IAccessTokenProviderAccessor
    {
        public IAccessTokenProvider TokenProvider => null!;
    }

    [Theory]
    [InlineData("\"Company\"", new[] { "Company" })]
    [InlineData("[\"Premium\",\"Configurator\"]", new[] { "Premium", "Configurator" })]
    public async Task CustomUserFactoryMapsTheRoleClaimStringOrArray(string roleJson, string[] expected)
    {
        var account = new RemoteUserAccount
        {
            AdditionalProperties = new Dictionary<string, object>
            {
                ["name"] = JsonDocument.Parse("\"alex\"").RootElement,
                ["role"] = JsonDocument.Parse(roleJson).RootElement
            }
        };
        // Setting RoleClaim to "role" makes IsInRole match those claims.
        var options = new RemoteAuthenticationUserOptions { RoleClaim = "role", AuthenticationType = "oidc" };

        var user = await new CustomUserFactory(new NoTokens()).CreateUserAsync(account, options);

        Assert.Equal(expected, user.FindAll("role").Select(claim => claim.Value));
        Assert.All(expected, role => Assert.True(user.IsInRole(role)));
    }

    [Fact]
    public async Task AdditionalInfoFormRefusesEmptyFieldsThenSavesAndGoesHome()
    {
        using var context = PortalContext.Create(_stub, "sam.newcomer");
        var user = await PortalContext.CurrentUserAsync(_stub, "sam.newcomer");
        var page = context.Render<AdditionalUserInfo>(parameters => parameters.AddCascadingValue(user));

        page.Find("form").Submit();
        // Submitting with all three fields empty yields one validation message per field.
        Assert.Equal(3, page.FindAll(".validation-message").Count);

        page.FindAll("input.additional-input")[0].Change("Sam");
        page.FindAll("input.additional-input")[1].Change("Lopez");
        page.FindAll("input.additional-input")[2].Change("+1 555 0202");
        page.Find("form").Submit();

        // A successful save navigates to /home. Re-reading the user from the fixture shows the
        // stored values and ShouldSetAdditionalInfo cleared.
        page.WaitForAssertion(() =>
            Assert.EndsWith("/home", context.Services.GetRequiredService<NavigationManager>().Uri));
        var saved = await PortalContext.CurrentUserAsync(_stub, "sam.newcomer");
        Assert.Equal(("Sam", "Lopez", "+1 555 0202"), (saved.FirstNames, saved.LastNames, saved.PhoneNumber));
        Assert.False(saved.ShouldSetAdditionalInfo);
    }

    [Fact]
    public void CompanyLayoutSendsOtherUsersHome()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        context.Render<CompanyLayout>();

        // No wait is needed because the layout redirects while rendering.
        Assert.EndsWith("/home", context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void StudentLayoutSendsCompanyUsersToHireNow()
    {
        using var context = PortalContext.Create(_stub, "riley.recruiter", "Company");
        context.Render<StudentLayout>();

        Assert.EndsWith("/hire-now", context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void StudentLayoutShowsTheAnonymousShellToAStranger()
    {
        // A null username builds a context with nobody signed in.
        using var context = PortalContext.Create(_stub, null);
        var layout = context.Render<StudentLayout>();

        Assert.Contains("Sign In", layout.Markup);
    }

    [Fact]
    public void SignOutClearsTheKeysAndGoesToLogout()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        // SignOutSessionStateManager is registered for LoginDisplay's log-out path.
        context.Services.AddScoped<SignOutSessionStateManager>();
        var display = context.Render<LoginDisplay>();

        display.FindAll("button").First(button => button.TextContent == "Log out").Click();

        var removed = context.JSInterop.Invocations["localStorage.removeItem"].Select(call => call.Arguments[0]);
        // The removed localStorage keys are checked in call order.
        Assert.Equal(new[] { "ModalPricePlanShown", "pageReloaded" }, removed);
        Assert.EndsWith("/authentication/logout", context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Theory]
    [InlineData(false, "es-ES", "http://localhost/")]
    [InlineData(true, null, "https://spanish-courses.example/")]
    public void CultureSelectorSavesTheCultureOrLeavesForTheSpanishSite(bool redirect, string? saved, string target)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        context.Services.AddSingleton<IConfigurationSettingsProvider>(new ConfigurationSettingsProvider(
            PortalContext.PortalConfiguration(_stub.BaseUrl,
                new Dictionary<string, string?> { ["EnableRedirectToSpanishCourses"] = redirect.ToString() })));
        var selector = context.Render<CultureSelector>();

        selector.FindAll("a.dropdown-item").Single(link => link.TextContent == "Español").Click();

        var stored = context.JSInterop.Invocations["localStorage.setItem"].Select(call => call.Arguments[1]?.ToString());
        // The stored value is JSON-serialised, hence the surrounding quotes.
        Assert.Equal(saved is null ? Array.Empty<string>() : new[] { $"\"{saved}\"" }, stored);
        Assert.Equal(target, context.Services.GetRequiredService<NavigationManager>().Uri);
    }
}
