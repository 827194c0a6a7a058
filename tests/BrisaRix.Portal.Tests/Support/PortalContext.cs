using System.Security.Claims;
using Blazored.LocalStorage;
using BrisaRix.Common.ClientServicesContracts;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Shared.Responses.UserController;
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Radzen;

namespace BrisaRix.Portal.Tests.Support;

/// <summary>
/// A bUnit context with the services that Program.cs registers, pointed at the in-process
/// stand-in and signed in as a seeded user (or signed out for null).
/// </summary>
public static class PortalContext
{
    public static BunitContext Create(StubFixture stub, string? username, params string[] roles)
    {
        // Pages wait on the in-process stand-in; under a loaded machine one second is too short.
        BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;

        var configuration = PortalConfiguration(stub.BaseUrl);
        var settings = new ConfigurationSettingsProvider(configuration);

        var claims = new List<Claim>();
        if (username is not null)
        {
            claims.Add(new Claim("name", username));
            claims.AddRange(roles.Select(role => new Claim("role", role)));
        }
        var principal = new ClaimsPrincipal(username is null
            ? new ClaimsIdentity()
            : new ClaimsIdentity(claims, "test", "name", "role"));

        var authorization = context.AddAuthorization();
        if (username is not null)
        {
            authorization.SetAuthorized(username);
            authorization.SetRoles(roles);
        }

        var services = context.Services;
        services.AddSingleton<IConfiguration>(configuration);
        services.AddSingleton<IConfigurationSettingsProvider>(settings);
        // The pages' API client: the stand-in, with the user's token on every request, answering
        // after the render batch that asked, as fetch does.
        var token = stub.ClientFor(username).DefaultRequestHeaders.Authorization;
        services.AddSingleton(new HttpClient(new FetchLikeHandler(context, new BearerHandler(token))) { BaseAddress = new Uri(stub.BaseUrl) });
        services.AddHttpClient("AuthorizedPortalHttpClient", client => client.BaseAddress = new Uri(stub.BaseUrl))
            .ConfigureHttpClient(client => client.DefaultRequestHeaders.Authorization = token);
        services.AddHttpClient("UnauthorizedPortalHttpClient", client => client.BaseAddress = new Uri(stub.BaseUrl));
        services.AddScoped<IUserAuthHelper>(_ => new UserAuthHelper(new AuthenticationState(principal)));
        services.AddScoped<TooltipService>();
        services.AddScoped<DialogService>();
        services.AddScoped<NotificationService>();
        services.AddScoped<IClientStorageManager, ClientStorageManager>();
        services.AddScoped<IBreadcrumbService, BreadcrumbService>();
        services.AddScoped<IPortalStripeClientService, StripeClientService>();
        services.AddScoped<IStripeClientService, StripeClientService>();
        services.AddSingleton<IImageProvider, ImageProvider>();
        services.AddSingleton<Microsoft.AspNetCore.Components.WebAssembly.Authentication.IAccessTokenProvider>(new StubAccessTokenProvider(stub, username));
        services.AddBlazoredLocalStorage();
        services.AddLocalization();
        return context;
    }

    /// <summary>
    /// The portal's own wwwroot/appsettings.json, with the API pointed at the stand-in.
    /// </summary>
    public static IConfigurationRoot PortalConfiguration(string apiBaseUrl, IDictionary<string, string?>? overrides = null)
    {
        var values = new Dictionary<string, string?> { ["HttpClientAuthorizedUrls:PortalApi"] = apiBaseUrl };
        foreach (var pair in overrides ?? new Dictionary<string, string?>())
        {
            values[pair.Key] = pair.Value;
        }
        return new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "portal-appsettings.json"))
            .AddInMemoryCollection(values)
            .Build();
    }

    /// <summary>
    /// The user as the layouts cascade it: GET api/user of the stand-in.
    /// </summary>
    public static async Task<ResponseOfGetUser> CurrentUserAsync(StubFixture stub, string username)
    {
        var user = await System.Net.Http.Json.HttpClientJsonExtensions.GetFromJsonAsync<ResponseOfGetUser>(
            stub.ClientFor(username), "api/user");
        return user!;
    }
}
