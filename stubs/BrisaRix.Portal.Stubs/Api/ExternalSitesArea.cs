// Stand-in for the outside sites that the portal's settings link to or frame (Discord invitation
// and widget, the CTF game, OWASP Juice Shop, the AI job search, videos): none can be reached here,
// so each address answers with a plain page that names the site and what the portal passed to it.
using System.Net;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class ExternalSitesArea : IApiArea
{
    public void AddServices(IServiceCollection services) { }

    public void MapEndpoints(IEndpointRouteBuilder app) =>
        app.MapGet("/external/{site}", (string site, HttpRequest request) => Results.Content(
            $"<!DOCTYPE html><html><body><h1>{WebUtility.HtmlEncode(site)}</h1>" +
            $"<p>Stand-in for an outside site.</p><p>{WebUtility.HtmlEncode(request.QueryString.Value)}</p></body></html>",
            "text/html"));
}
