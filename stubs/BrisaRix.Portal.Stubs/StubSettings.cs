// Stand-in for the portal's outside servers: the settings read from appsettings.json (or the command line).
// Defaults here apply when a key is missing, e.g. when a test host has its own appsettings.json.
namespace BrisaRix.Portal.Stubs;

public sealed class StubSettings
{
    public const string DefaultUrls = "http://localhost:5100";

    /// <summary>The portal's origin (scheme://host:port): CORS origin and the only allowed redirect target.</summary>
    public string PortalOrigin { get; set; } = "http://localhost:5000";

    public string PortalClientId { get; set; } = "brisarix-portal";

    /// <summary>The "iss" of every token, and the authority the portal is configured with.</summary>
    public string Issuer { get; set; } = "http://localhost:5100/identity";

    /// <summary>The "aud" of access tokens; the API accepts only this audience.</summary>
    public string ApiAudience { get; set; } = "brisarix-portal-api";

    public int AccessTokenMinutes { get; set; } = 60;

    public int RefreshTokenMinutes { get; set; } = 480;

    public string NormalizedPortalOrigin => PortalOrigin.TrimEnd('/');

    /// <summary>True when the URL is absolute and has exactly the portal's scheme, host and port.</summary>
    public bool IsPortalUrl(string? url) =>
        Uri.TryCreate(url, UriKind.Absolute, out var uri)
        && string.Equals(uri.GetLeftPart(UriPartial.Authority), NormalizedPortalOrigin, StringComparison.OrdinalIgnoreCase);
}
