// Stand-in for the portal's identity server (OpenID Connect): signs id tokens and access tokens (RS256)
// with an RSA key made at start-up; the API's JwtBearer validation uses the same key.
using System.Security.Cryptography;
using System.Text;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace BrisaRix.Portal.Stubs.Identity;

public sealed class TokenIssuer
{
    private readonly StubSettings _settings;
    private readonly UserStore _users;
    private readonly JsonWebTokenHandler _handler = new();
    private readonly RSA _rsa = RSA.Create(2048);

    public TokenIssuer(StubSettings settings, UserStore users)
    {
        _settings = settings;
        _users = users;
        SigningKey = new RsaSecurityKey(_rsa) { KeyId = Guid.NewGuid().ToString("N") };
    }

    public RsaSecurityKey SigningKey { get; }

    public string Issuer => _settings.Issuer;

    public string ApiAudience => _settings.ApiAudience;

    public TimeSpan AccessTokenLifetime => TimeSpan.FromMinutes(_settings.AccessTokenMinutes);

    /// <summary>An access token for a seeded user, as the sign-in flow would issue it (for tests).</summary>
    public string IssueAccessToken(string username) =>
        IssueAccessToken(_users.FindByUsername(username) ?? throw new ArgumentException($"Unknown user '{username}'.", nameof(username)));

    public string IssueAccessToken(StubUser user, string scope = "openid profile email brisarix-portal-api")
    {
        var claims = UserClaims(user);
        claims["scope"] = scope;
        claims["client_id"] = _settings.PortalClientId;
        claims["jti"] = Guid.NewGuid().ToString("N");
        return Sign(claims, _settings.ApiAudience, AccessTokenLifetime);
    }

    public string IssueIdToken(StubUser user, string? nonce, string accessToken)
    {
        var claims = UserClaims(user);
        if (!string.IsNullOrEmpty(nonce)) claims["nonce"] = nonce;
        claims["auth_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        claims["at_hash"] = AtHash(accessToken);
        return Sign(claims, _settings.PortalClientId, AccessTokenLifetime);
    }

    /// <summary>
    /// The user's claims as tokens and userinfo carry them. "role" is top-level: a string for one
    /// role, an array for several, absent for none.
    /// </summary>
    public Dictionary<string, object> UserClaims(StubUser user)
    {
        var claims = new Dictionary<string, object>
        {
            ["sub"] = user.Sub,
            ["preferred_username"] = user.Username,
            ["name"] = string.IsNullOrWhiteSpace(user.FirstNames + user.LastNames)
                ? user.Username
                : $"{user.FirstNames} {user.LastNames}".Trim(),
            ["email"] = user.Email,
        };
        if (!string.IsNullOrWhiteSpace(user.FirstNames)) claims["given_name"] = user.FirstNames;
        if (!string.IsNullOrWhiteSpace(user.LastNames)) claims["family_name"] = user.LastNames;
        if (user.Roles.Length == 1) claims["role"] = user.Roles[0];
        else if (user.Roles.Length > 1) claims["role"] = user.Roles.ToList();
        return claims;
    }

    public object Jwks()
    {
        var p = _rsa.ExportParameters(false);
        return new
        {
            keys = new[]
            {
                new Dictionary<string, string>
                {
                    ["kty"] = "RSA", ["use"] = "sig", ["alg"] = "RS256", ["kid"] = SigningKey.KeyId,
                    ["n"] = Base64UrlEncoder.Encode(p.Modulus), ["e"] = Base64UrlEncoder.Encode(p.Exponent),
                },
            },
        };
    }

    private string Sign(Dictionary<string, object> claims, string audience, TimeSpan lifetime)
    {
        var now = DateTime.UtcNow;
        return _handler.CreateToken(new SecurityTokenDescriptor
        {
            Issuer = _settings.Issuer,
            Audience = audience,
            Claims = claims,
            IssuedAt = now,
            NotBefore = now,
            Expires = now + lifetime,
            SigningCredentials = new SigningCredentials(SigningKey, SecurityAlgorithms.RsaSha256),
        });
    }

    private static string AtHash(string accessToken)
    {
        var hash = SHA256.HashData(Encoding.ASCII.GetBytes(accessToken));
        return Base64UrlEncoder.Encode(hash[..(hash.Length / 2)]);
    }
}
