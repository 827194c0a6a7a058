// Stand-in for the portal REST API's leaderboard controller: GET api/leaderboard/ranking, the score
// ranking from Data/leaderboard.json, highest points first, with the caller's own row marked.
using BrisaRix.Portal.Shared.Responses.LeaderboardController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class LeaderboardArea : IApiArea
{
    /// <summary>One seeded score; Sub ties it to a user of Data/users.json (or to nobody).</summary>
    public sealed record Score(string? Sub, string UserAlias, int TotalPoints);

    public void AddServices(IServiceCollection services) =>
        services.AddSingleton(_ => SeedData.Load<List<Score>>("leaderboard"));

    public void MapEndpoints(IEndpointRouteBuilder app) =>
        app.MapGet("/" + LeaderboardControllerRoutes.GetRanking(), (HttpContext ctx, List<Score> scores) =>
        {
            var sub = ctx.CurrentSub();
            var ranked = scores.OrderByDescending(s => s.TotalPoints).ToList();
            return Results.Ok(ranked.Select((s, i) => new ResponseOfLeaderBoardRanking
            {
                UserAlias = s.UserAlias,
                TotalPoints = s.TotalPoints,
                IsCurrentUserScoreRow = s.Sub != null && s.Sub == sub,
                Index = i,
                TotalScores = ranked.Count,
            }).ToList());
        }).RequireAuthorization();
}
