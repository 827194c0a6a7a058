// Stand-in for the portal's identity server (OpenID Connect): the in-memory one-time authorization
// codes, refresh tokens and browser sign-in sessions.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;

namespace BrisaRix.Portal.Stubs.Identity;

public sealed record CodeGrant(
    string Sub, string ClientId, string RedirectUri, string CodeChallenge, string? Nonce, string Scope, DateTimeOffset Expires);

public sealed record RefreshGrant(string Sub, string ClientId, string Scope, DateTimeOffset Expires);

public sealed class SignInStore
{
    public const string SessionCookie = "brisarix_stub_session";

    private readonly ConcurrentDictionary<string, CodeGrant> _codes = new();
    private readonly ConcurrentDictionary<string, RefreshGrant> _refreshTokens = new();
    private readonly ConcurrentDictionary<string, string> _sessions = new();

    public static string NewHandle() => Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));

    public string AddCode(CodeGrant grant)
    {
        var code = NewHandle();
        _codes[code] = grant;
        return code;
    }

    /// <summary>Removes the code (one-time use) and returns it if it has not expired.</summary>
    public CodeGrant? TakeCode(string? code) =>
        code != null && _codes.TryRemove(code, out var grant) && grant.Expires > DateTimeOffset.UtcNow ? grant : null;

    public string AddRefreshToken(RefreshGrant grant)
    {
        var token = NewHandle();
        _refreshTokens[token] = grant;
        return token;
    }

    /// <summary>
    /// Returns the refresh token's grant if it has not expired. It stays usable until then: the
    /// portal's sign-in library may send a stored refresh token again after a page reload.
    /// </summary>
    public RefreshGrant? TakeRefreshToken(string? token) =>
        token != null && _refreshTokens.TryGetValue(token, out var grant) && grant.Expires > DateTimeOffset.UtcNow ? grant : null;

    public string StartSession(string sub)
    {
        var id = NewHandle();
        _sessions[id] = sub;
        return id;
    }

    public string? SessionSub(string? sessionId) =>
        sessionId != null && _sessions.TryGetValue(sessionId, out var sub) ? sub : null;

    public void EndSession(string? sessionId)
    {
        if (sessionId != null) _sessions.TryRemove(sessionId, out _);
    }
}
