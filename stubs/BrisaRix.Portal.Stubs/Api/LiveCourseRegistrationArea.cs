// Stand-in for the portal REST API's Zoho (CRM) controller, live-course part: registers the current
// user to a live course (POST api/zoho/live-course-register, body = the live course) and answers
// whether the current user is registered to the live course of a given name.
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.LiveEvents;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class LiveCourseRegistrationArea : IApiArea
{
    public void AddServices(IServiceCollection services) { }

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapPost("/" + ZohoControllerRoutes.RegisterUserToLiveCourse(), (ResponseOfGetSingleLiveCourse? body, HttpContext ctx, LiveEventStore store) =>
        {
            if (ctx.CurrentSub() is not { } sub) return Results.Unauthorized();
            if (body?.Id is null || store.Find(body.Id) is null) return Results.BadRequest("Expected a known live course.");
            store.Register(sub, body.Id);
            return Results.Ok();
        }).RequireAuthorization();

        app.MapGet("/" + ZohoControllerRoutes.IsUserRegisteredRoute("{courseName}"), (string courseName, HttpContext ctx, LiveEventStore store) =>
            ctx.CurrentSub() is { } sub ? Results.Ok(store.IsRegistered(sub, courseName)) : Results.Unauthorized())
            .RequireAuthorization();
    }
}
