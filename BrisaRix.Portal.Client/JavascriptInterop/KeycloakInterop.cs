using BrisaRix.Portal.Components.Interfaces;
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Components.JavascriptInterop;

/// <summary>
/// Holds what the Keycloak helpers need: the JS runtime and the sign-in server's addresses.
/// </summary>
public class KeycloakInterop : IKeycloakInterop
{
    private readonly IJSRuntime? _jsRuntime;
    private readonly string _authOriginUrl;
    private readonly string _realm;
    private readonly string _portalClientId;
    private readonly string _authProviderAuthority;

    public KeycloakInterop(IJSRuntime? jsRuntime, string authOriginUrl, string realm, string portalClientId,
        string authProviderAuthority)
    {
        _jsRuntime = jsRuntime;
        _authOriginUrl = authOriginUrl;
        _realm = realm;
        _portalClientId = portalClientId;
        _authProviderAuthority = authProviderAuthority;
    }
}
