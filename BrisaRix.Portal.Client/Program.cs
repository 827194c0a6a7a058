/*
 * Sets up and starts the Blazor WebAssembly client. It mounts the root component, registers
 * configuration, HTTP clients, UI and storage services, localization and OpenID Connect sign-in,
 * then builds the host, sets its culture and runs it. A single ConfigurationSettingsProvider built
 * from the host configuration supplies the API base address to both named HTTP clients. The
 * `ServiceCollectionExtensions` helpers register interop and auth-helper services whose
 * constructors need values that the container cannot supply by itself.
 */
using Blazored.LocalStorage;
using BrisaRix.Common.Components;
using BrisaRix.Common.Components.HttpClientHandlers;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Extensions;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Components.Interfaces;
using BrisaRix.Portal.Components.JavascriptInterop;
using BrisaRix.Portal.Shared.Enums;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Radzen;
using Toolbelt.Blazor.Extensions.DependencyInjection;

#pragma warning disable S1075
namespace BrisaRix.Portal.Client;

public class Program
{
    private const string ResourcePath = "";
    /// <summary>
    /// Name of the configuration section that is bound to the OIDC provider options below.
    /// </summary>
    private const string IdentityConfigurationKey = "OpenIdConnectConfiguration";

    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);

        // The root App component renders into the page element that matches the CSS selector
        // "#app".
        builder.RootComponents.Add<App>("#app");

        var services = builder.Services;

        // Built once here so its PortalApiUrl can set the client base addresses below. The same
        // instance is also registered as a singleton.
        var configurationSettingsProvider = new ConfigurationSettingsProvider(builder.Configuration);
        services.AddHeadElementHelper()
            .AddSingleton<IConfigurationSettingsProvider>(configurationSettingsProvider);

        // Supply HttpClient instances that include access tokens when making requests to the server project
        services.AddHttpClient("AuthorizedPortalHttpClient",
                client => { client.BaseAddress = new Uri(configurationSettingsProvider.PortalApiUrl); })
            .AddHttpMessageHandler<AccessTokenNotAvailableHandler>()
            .AddHttpMessageHandler(
                serviceProvider => serviceProvider.GetService<AuthorizationMessageHandler>()!
                    .ConfigureHandler(new[]
                    {
                        configurationSettingsProvider.PortalApiUrl
                    }));

        // Handlers added first run outermost, so AccessTokenNotAvailableHandler wraps
        // AuthorizationMessageHandler. That handler attaches tokens only to requests whose URL
        // falls under PortalApiUrl. Components that inject a plain HttpClient get this authorized
        // client.
        services.AddScoped(serviceProvider => serviceProvider.GetService<IHttpClientFactory>()
            ?.CreateClient("AuthorizedPortalHttpClient")!);

        // Same base address, but no message handlers, so requests go out without an access token.
        services.AddHttpClient("UnauthorizedPortalHttpClient",
            client => { client.BaseAddress = new Uri(configurationSettingsProvider.PortalApiUrl); });

        // AccessTokenNotAvailableHandler must be registered in the container because
        // AddHttpMessageHandler<T> resolves it from there. It is scoped to match the authorized
        // client's handler chain.
        services.AddScoped<TooltipService>()
            .AddScoped<IClientStorageManager, ClientStorageManager>()
            .AddScoped<IBreadcrumbService, BreadcrumbService>()
            .AddScoped<IPortalStripeClientService, StripeClientService>()
            .AddScoped<BrisaRix.Common.ClientServicesContracts.IStripeClientService, StripeClientService>()
            .AddSingleton<IConfigurationSettingsProvider, ConfigurationSettingsProvider>()
            .AddSingleton<IImageProvider, ImageProvider>()
            .AddScoped<AccessTokenNotAvailableHandler>()
            .AddBlazoredLocalStorage()
            .AddLocalization(options => options.ResourcesPath = ResourcePath)
            .AddUserAuthHelper();

        // Binds the named section onto ProviderOptions. Setting RoleClaim to "role" makes role
        // checks on the signed-in user read claims of that type. CustomUserFactory then builds the
        // user principal from the account.
        services.AddOidcAuthentication(options =>
            {
                builder.Configuration.Bind(IdentityConfigurationKey, options.ProviderOptions);
                options.UserOptions.RoleClaim = "role";
            })
            .AddAccountClaimsPrincipalFactory<CustomUserFactory>();

        var host = builder.Build();
        // Runs before RunAsync so the culture is in place before the first component renders.
        await host.SetDefaultCultureAsync();
        await host.RunAsync();
    }
}

internal static class ServiceCollectionExtensions
{
    /// <summary>
    /// Captures the given provider. Its URLs, realm and client id are read each time a scope
    /// constructs the interop.
    /// </summary>
    internal static IServiceCollection AddKeycloakInterop(this IServiceCollection service,
        IConfigurationSettingsProvider configurationSettingsProvider)
    {
        return service.AddScoped<IKeycloakInterop, KeycloakInterop>(serviceProvider =>
            new KeycloakInterop(serviceProvider.GetService<IJSRuntime>(),
                configurationSettingsProvider.AuthOriginUrl, configurationSettingsProvider.Realm,
                configurationSettingsProvider.PortalClientId,
                configurationSettingsProvider.AuthProviderAuthority));
    }

    /// <summary>
    /// Blocks on GetAuthenticationStateAsync while the helper is constructed. Each scope's helper
    /// therefore holds the authentication state as it was at that moment.
    /// </summary>
    internal static IServiceCollection AddUserAuthHelper(this IServiceCollection service)
    {
        return service.AddScoped<IUserAuthHelper, UserAuthHelper>(serviceProvider =>
            new UserAuthHelper(serviceProvider.GetService<AuthenticationStateProvider>()!
                .GetAuthenticationStateAsync().GetAwaiter()
                .GetResult()));
    }
}
