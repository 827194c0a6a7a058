// Stand-in for the portal's identity server (OpenID Connect): maps discovery, JWKS, userinfo and
// end-session here; the sign-in page (authorize) and the token endpoint live in their own files.
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Identity;

public sealed class IdentityArea : IApiArea
{
    public const string Root = "/identity";

    public void AddServices(IServiceCollection services) => services.AddSingleton<SignInStore>();

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapGet(Root + "/.well-known/openid-configuration", Discovery);
        app.MapGet(Root + "/jwks", (TokenIssuer issuer) => Results.Json(issuer.Jwks()));
        app.MapMethods(Root + "/userinfo", ["GET", "POST"], UserInfo).RequireAuthorization();
        app.MapGet(Root + "/logout", Logout);
        SignInPage.Map(app);
        TokenEndpoint.Map(app);
    }

    private static IResult Discovery(HttpContext ctx, StubSettings settings)
    {
        var baseUrl = $"{ctx.Request.Scheme}://{ctx.Request.Host}{Root}";
        return Results.Json(new Dictionary<string, object>
        {
            ["issuer"] = settings.Issuer,
            ["authorization_endpoint"] = baseUrl + "/authorize",
            ["token_endpoint"] = baseUrl + "/token",
            ["jwks_uri"] = baseUrl + "/jwks",
            ["userinfo_endpoint"] = baseUrl + "/userinfo",
            ["end_session_endpoint"] = baseUrl + "/logout",
            ["response_types_supported"] = new[] { "code" },
            ["response_modes_supported"] = new[] { "query", "fragment" },
            ["grant_types_supported"] = new[] { "authorization_code", "refresh_token" },
            ["code_challenge_methods_supported"] = new[] { "S256" },
            ["subject_types_supported"] = new[] { "public" },
            ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
            ["token_endpoint_auth_methods_supported"] = new[] { "none" },
            ["scopes_supported"] = new[] { "openid", "profile", "email", "offline_access", settings.ApiAudience },
            ["claims_supported"] = new[]
            {
                "sub", "name", "preferred_username", "email", "given_name", "family_name", "role",
            },
        });
    }

    private static IResult UserInfo(HttpContext ctx, TokenIssuer issuer)
    {
        var user = ctx.CurrentUser();
        return user == null ? Results.Unauthorized() : Results.Json(issuer.UserClaims(user));
    }

    private static IResult Logout(HttpContext ctx, StubSettings settings, SignInStore store)
    {
        store.EndSession(ctx.Request.Cookies[SignInStore.SessionCookie]);
        ctx.Response.Cookies.Delete(SignInStore.SessionCookie, new CookieOptions { Path = Root });

        var target = ctx.Request.Query["post_logout_redirect_uri"].ToString();
        if (settings.IsPortalUrl(target))
        {
            var state = ctx.Request.Query["state"].ToString();
            return Results.Redirect(string.IsNullOrEmpty(state)
                ? target
                : Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(target, "state", state));
        }
        return Results.Content("<!doctype html><title>Signed out</title><p>You are signed out.</p>", "text/html; charset=utf-8");
    }
}
