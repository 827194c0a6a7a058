// Stand-in for the portal's identity server (OpenID Connect): the token endpoint. Exchanges a one-time
// code (checking the PKCE S256 verifier, client and redirect URI) or a refresh token for tokens.
using System.Security.Cryptography;
using System.Text;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.IdentityModel.Tokens;

namespace BrisaRix.Portal.Stubs.Identity;

public static class TokenEndpoint
{
    public static void Map(IEndpointRouteBuilder app) => app.MapPost(IdentityArea.Root + "/token", Token);

    private static async Task<IResult> Token(
        HttpContext ctx, StubSettings settings, SignInStore store, UserStore users, TokenIssuer issuer)
    {
        ctx.Response.Headers.CacheControl = "no-store";
        if (!ctx.Request.HasFormContentType) return Error("invalid_request", "Expected a form post.");
        var form = await ctx.Request.ReadFormAsync();
        var clientId = form["client_id"].ToString();
        if (clientId != settings.PortalClientId) return Error("invalid_client", "Unknown client_id.", 401);

        switch (form["grant_type"].ToString())
        {
            case "authorization_code":
                var grant = store.TakeCode(form["code"]);
                if (grant == null) return Error("invalid_grant", "Unknown, used or expired code.");
                if (grant.ClientId != clientId || grant.RedirectUri != form["redirect_uri"].ToString())
                    return Error("invalid_grant", "client_id or redirect_uri does not match the authorization request.");
                if (!VerifierMatches(form["code_verifier"].ToString(), grant.CodeChallenge))
                    return Error("invalid_grant", "code_verifier does not match the code_challenge.");
                return Tokens(users.FindBySub(grant.Sub), clientId, grant.Nonce, grant.Scope, settings, store, issuer);

            case "refresh_token":
                var refresh = store.TakeRefreshToken(form["refresh_token"]);
                if (refresh == null || refresh.ClientId != clientId)
                    return Error("invalid_grant", "Unknown, used or expired refresh_token.");
                return Tokens(users.FindBySub(refresh.Sub), clientId, null, refresh.Scope, settings, store, issuer);

            default:
                return Error("unsupported_grant_type", "Use authorization_code or refresh_token.");
        }
    }

    private static IResult Tokens(
        StubUser? user, string clientId, string? nonce, string scope, StubSettings settings, SignInStore store, TokenIssuer issuer)
    {
        if (user == null) return Error("invalid_grant", "The user no longer exists.");
        var accessToken = issuer.IssueAccessToken(user, scope);
        return Results.Json(new Dictionary<string, object>
        {
            ["id_token"] = issuer.IssueIdToken(user, nonce, accessToken),
            ["access_token"] = accessToken,
            ["token_type"] = "Bearer",
            ["expires_in"] = (int)issuer.AccessTokenLifetime.TotalSeconds,
            ["scope"] = scope,
            ["refresh_token"] = store.AddRefreshToken(new RefreshGrant(
                user.Sub, clientId, scope, DateTimeOffset.UtcNow.AddMinutes(settings.RefreshTokenMinutes))),
        });
    }

    /// <summary>
    /// Only S256 is checked: the verifier is always hashed, so a challenge made with the plain
    /// method of RFC 7636 never matches here.
    /// </summary>
    private static bool VerifierMatches(string verifier, string challenge)
    {
        if (string.IsNullOrEmpty(verifier)) return false;
        var computed = Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
        return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(computed), Encoding.ASCII.GetBytes(challenge));
    }

    private static IResult Error(string error, string description, int status = 400) =>
        Results.Json(new Dictionary<string, string> { ["error"] = error, ["error_description"] = description }, statusCode: status);
}
