// Stand-in for the portal REST API's Zoho (CRM) controller: records each sign-in time for the current
// user (PUT api/zoho/login-records), kept in the UserStore.
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class ZohoArea : IApiArea
{
    public void AddServices(IServiceCollection services) { }

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapPut("/" + ZohoControllerRoutes.UpdateLoginRecords(), (HttpContext ctx, UserStore users) =>
        {
            var sub = ctx.CurrentSub();
            var user = sub == null ? null : users.RecordLogin(sub, DateTimeOffset.UtcNow);
            return user == null ? Results.Unauthorized() : Results.Ok();
        }).RequireAuthorization();
    }
}
