// Stand-in for the portal's identity server (OpenID Connect): the authorization endpoint. Checks the
// request (client, redirect URI, code + PKCE S256), shows a plain sign-in form, checks the password
// against the seeded users, keeps a cookie session on /identity, and redirects back with a one-time code.
using System.Net;
using System.Text;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.WebUtilities;

namespace BrisaRix.Portal.Stubs.Identity;

public static class SignInPage
{
    private static readonly string[] Fields =
    [
        "client_id", "redirect_uri", "response_type", "scope", "state", "nonce",
        "code_challenge", "code_challenge_method", "response_mode",
    ];

    public static void Map(IEndpointRouteBuilder app)
    {
        app.MapGet(IdentityArea.Root + "/authorize", Get);
        app.MapPost(IdentityArea.Root + "/authorize", Post);
    }

    private static IResult Get(HttpContext ctx, StubSettings settings, SignInStore store, UserStore users)
    {
        var req = Fields.ToDictionary(f => f, f => ctx.Request.Query[f].ToString());
        if (Check(req, settings) is { } problem) return problem;

        var prompt = ctx.Request.Query["prompt"].ToString();
        var user = prompt.Contains("login") ? null : users.FindBySub(store.SessionSub(ctx.Request.Cookies[SignInStore.SessionCookie]));
        if (user != null) return IssueCode(req, user, store);
        if (prompt.Contains("none")) return RedirectBack(req, new() { ["error"] = "login_required" });
        return Form(req, null);
    }

    private static async Task<IResult> Post(HttpContext ctx, StubSettings settings, SignInStore store, UserStore users)
    {
        if (!ctx.Request.HasFormContentType) return Results.BadRequest("Expected a form post.");
        var form = await ctx.Request.ReadFormAsync();
        var req = Fields.ToDictionary(f => f, f => form[f].ToString());
        if (Check(req, settings) is { } problem) return problem;

        var user = users.CheckPassword(form["username"].ToString().Trim(), form["password"].ToString());
        if (user == null) return Form(req, "Wrong user name or password.", form["username"].ToString());

        ctx.Response.Cookies.Append(SignInStore.SessionCookie, store.StartSession(user.Sub), new CookieOptions
        {
            Path = IdentityArea.Root, HttpOnly = true, SameSite = SameSiteMode.Lax, IsEssential = true,
        });
        return IssueCode(req, user, store);
    }

    /// <summary>Null when the request is acceptable; otherwise the error response.</summary>
    private static IResult? Check(Dictionary<string, string> req, StubSettings settings)
    {
        // Never redirect to an unknown client or an address outside the portal.
        if (req["client_id"] != settings.PortalClientId) return Results.BadRequest("Unknown client_id.");
        if (!settings.IsPortalUrl(req["redirect_uri"])) return Results.BadRequest("redirect_uri must be on the portal origin.");

        if (req["response_type"] != "code")
            return RedirectBack(req, new() { ["error"] = "unsupported_response_type" });
        if (string.IsNullOrEmpty(req["code_challenge"]) || req["code_challenge_method"] != "S256")
            return RedirectBack(req, new() { ["error"] = "invalid_request", ["error_description"] = "PKCE with S256 is required." });
        return null;
    }

    private static IResult IssueCode(Dictionary<string, string> req, StubUser user, SignInStore store)
    {
        var code = store.AddCode(new CodeGrant(
            user.Sub, req["client_id"], req["redirect_uri"], req["code_challenge"],
            string.IsNullOrEmpty(req["nonce"]) ? null : req["nonce"], req["scope"], DateTimeOffset.UtcNow.AddMinutes(5)));
        return RedirectBack(req, new() { ["code"] = code });
    }

    private static IResult RedirectBack(Dictionary<string, string> req, Dictionary<string, string?> values)
    {
        if (!string.IsNullOrEmpty(req["state"])) values["state"] = req["state"];
        var target = req["response_mode"] == "fragment"
            ? req["redirect_uri"] + QueryHelpers.AddQueryString("", values).Replace('?', '#')
            : QueryHelpers.AddQueryString(req["redirect_uri"], values);
        return Results.Redirect(target);
    }

    private static IResult Form(Dictionary<string, string> req, string? error, string username = "")
    {
        static string E(string s) => WebUtility.HtmlEncode(s);
        var html = new StringBuilder()
            .Append("<!doctype html><html><head><meta charset=\"utf-8\"><title>Sign in - BrisaRix (stub)</title></head><body>")
            .Append("<h1>Sign in</h1>");
        if (error != null) html.Append("<p class=\"error\" role=\"alert\">").Append(E(error)).Append("</p>");
        html.Append("<form method=\"post\" action=\"").Append(IdentityArea.Root).Append("/authorize\">");
        foreach (var (name, value) in req)
            html.Append("<input type=\"hidden\" name=\"").Append(name).Append("\" value=\"").Append(E(value)).Append("\">");
        html.Append("<p><label>User name <input name=\"username\" autocomplete=\"username\" value=\"").Append(E(username)).Append("\"></label></p>")
            .Append("<p><label>Password <input name=\"password\" type=\"password\" autocomplete=\"current-password\"></label></p>")
            .Append("<p><button type=\"submit\">Sign in</button></p></form></body></html>");
        return Results.Content(html.ToString(), "text/html; charset=utf-8");
    }
}
