// Stand-in for the portal REST API's user controller, AI engine part: POST api/user/ai-engine signs
// the current paying user up with the AI job-search engine. Each sign-up is recorded (who, when);
// a user without a paid role or an active subscription is refused.
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;
using System.Collections.Concurrent;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class AiEngineArea : IApiArea
{
    private static readonly string[] PaidRoles = ["Premium", "Pro", "Elite", "StudentWithPremium"];

    public void AddServices(IServiceCollection services) => services.AddSingleton<AiEngineSignUps>();

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapPost("/" + UserControllerRoutes.PostPremiumUserToAIEngine(), (HttpContext ctx, AiEngineSignUps signUps) =>
        {
            var user = ctx.CurrentUser();
            if (user == null) return Results.Unauthorized();
            if (!user.HasActiveSubscription && !user.Roles.Intersect(PaidRoles).Any()) return Results.Forbid();
            signUps.Add(new AiEngineSignUp(user.Sub, DateTimeOffset.UtcNow));
            return Results.Ok();
        }).RequireAuthorization();
    }
}

public sealed record AiEngineSignUp(string Sub, DateTimeOffset At);

/// <summary>The sign-ups received, in order.</summary>
public sealed class AiEngineSignUps
{
    private readonly ConcurrentQueue<AiEngineSignUp> _signUps = new();

    public void Add(AiEngineSignUp signUp) => _signUps.Enqueue(signUp);

    public IReadOnlyList<AiEngineSignUp> All() => [.. _signUps];
}
