/*
 * Builds the leaderboard ranking path "api/leaderboard/ranking", written out literally rather than
 * through Root.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class LeaderboardControllerRoutes
    {
        internal const string Root = "api/leaderboard";
        internal const string Ranking = "ranking";

        public static string GetRanking() => $"api/leaderboard/{Ranking}";
    }
}
