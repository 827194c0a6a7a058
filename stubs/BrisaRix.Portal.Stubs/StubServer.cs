// Stand-in for the portal's outside servers (OpenID Connect sign-in server + REST API): builds the
// whole program. Program.cs runs it; tests call Build(["--urls", "http://127.0.0.1:0"]) in-process.
using System.Net;
using BrisaRix.Portal.Stubs.Identity;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.DataProtection;

namespace BrisaRix.Portal.Stubs;

public static class StubServer
{
    public const string CorsPolicy = "Portal";

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = Path.GetDirectoryName(typeof(StubServer).Assembly.Location),
        });

        var urls = builder.Configuration["urls"];
        urls = string.IsNullOrWhiteSpace(urls) ? StubSettings.DefaultUrls : urls;
        RequireLoopback(urls);
        builder.WebHost.UseUrls(urls);

        var settings = builder.Configuration.Get<StubSettings>() ?? new StubSettings();
        builder.Services.AddSingleton(settings);
        builder.Services.AddSingleton(_ => UserStore.LoadSeed());
        builder.Services.AddSingleton<TokenIssuer>();
        builder.Services.AddDataProtection().UseEphemeralDataProtectionProvider(); // nothing written to disk

        // System.Text.Json web defaults (camelCase out, case-insensitive in); enums stay numbers.
        builder.Services.ConfigureHttpJsonOptions(_ => { });

        builder.Services.AddCors(o => o.AddPolicy(CorsPolicy, p => p
            .WithOrigins(settings.NormalizedPortalOrigin)
            .AllowAnyHeader()
            .AllowAnyMethod()));

        builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer();
        builder.Services.AddOptions<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme)
            .Configure<TokenIssuer>((o, issuer) =>
            {
                o.MapInboundClaims = false;
                o.TokenValidationParameters = new()
                {
                    ValidIssuer = issuer.Issuer,
                    ValidAudience = issuer.ApiAudience,
                    IssuerSigningKey = issuer.SigningKey,
                    ValidAlgorithms = ["RS256"],
                    NameClaimType = "name",
                    RoleClaimType = "role",
                    ClockSkew = TimeSpan.FromSeconds(30),
                };
                o.Events = new JwtBearerEvents
                {
                    // SignalR sends the token in the query string for WebSockets / server-sent events.
                    OnMessageReceived = ctx =>
                    {
                        var token = ctx.Request.Query["access_token"].ToString();
                        if (!string.IsNullOrEmpty(token) && ctx.HttpContext.Request.Path.StartsWithSegments("/chathub"))
                            ctx.Token = token;
                        return Task.CompletedTask;
                    },
                };
            });
        builder.Services.AddAuthorization();

        var areas = FindAreas();
        foreach (var area in areas) area.AddServices(builder.Services);

        var app = builder.Build();
        app.UseCors(CorsPolicy);
        app.UseAuthentication();
        app.UseAuthorization();
        foreach (var area in areas) area.MapEndpoints(app);
        return app;
    }

    /// <summary>Every non-abstract IApiArea class in this assembly, in name order.</summary>
    public static IReadOnlyList<IApiArea> FindAreas() =>
        typeof(StubServer).Assembly.GetTypes()
            .Where(t => t is { IsClass: true, IsAbstract: false } && typeof(IApiArea).IsAssignableFrom(t))
            .OrderBy(t => t.FullName, StringComparer.Ordinal)
            .Select(t => (IApiArea)Activator.CreateInstance(t)!)
            .ToList();

    /// <summary>
    /// The stub refuses any non-loopback address, which ASP.NET Core itself would accept. Each
    /// ';'-separated URL must parse as absolute and name a loopback host, such as localhost or a
    /// loopback IPv4 or bracketed IPv6 literal. Any other host throws before the server starts
    /// listening.
    /// </summary>
    private static void RequireLoopback(string urls)
    {
        foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var ok = Uri.TryCreate(url, UriKind.Absolute, out var uri)
                && (uri.IsLoopback || (IPAddress.TryParse(uri.Host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip)));
            if (!ok) throw new InvalidOperationException($"The stub listens on loopback only; refusing '{url}'.");
        }
    }
}
