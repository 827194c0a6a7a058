// Stand-in for the portal API's "current user" lookup: the signed-in user is the store entry whose Sub
// equals the bearer token's "sub" claim.
namespace BrisaRix.Portal.Stubs.Users;

public static class HttpContextUserExtensions
{
    public static string? CurrentSub(this HttpContext httpContext) => httpContext.User.FindFirst("sub")?.Value;

    /// <summary>A copy of the current user, or null when unauthenticated or the sub is not in the store.</summary>
    public static StubUser? CurrentUser(this HttpContext httpContext) =>
        httpContext.RequestServices.GetRequiredService<UserStore>().FindBySub(httpContext.CurrentSub());
}
