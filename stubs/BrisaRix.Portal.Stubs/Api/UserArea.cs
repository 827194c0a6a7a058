// Stand-in for the portal REST API's user controller: the current user's profile (GET api/user) and
// the first-sign-in form (POST api/user/set-additional-info).
using BrisaRix.Portal.Shared.Request.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class UserArea : IApiArea
{
    public void AddServices(IServiceCollection services) { }

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapGet("/" + UserControllerRoutes.GetUser(), (HttpContext ctx) =>
            ctx.CurrentUser() is { } user ? Results.Ok(user.ToResponse()) : Results.Unauthorized())
            .RequireAuthorization();

        app.MapPost("/" + UserControllerRoutes.PostAdditionalInfo(), (HttpContext ctx, RequestOfSetAdditionalInfo? body, UserStore users) =>
        {
            if (body == null) return Results.BadRequest("Expected a RequestOfSetAdditionalInfo body.");
            var sub = ctx.CurrentSub();
            var updated = sub == null ? null : users.Update(sub, u =>
            {
                if (body.FirstNames != null) u.FirstNames = body.FirstNames.Trim();
                if (body.LastNames != null) u.LastNames = body.LastNames.Trim();
                if (body.PhoneNumber != null) u.PhoneNumber = body.PhoneNumber.Trim();
            });
            return updated == null ? Results.Unauthorized() : Results.Ok();
        }).RequireAuthorization();
    }
}
