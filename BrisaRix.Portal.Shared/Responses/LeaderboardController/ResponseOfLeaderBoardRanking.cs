/*
 * One leaderboard row: alias, points, index, total score count and a flag for the current user's
 * row.
 */
namespace BrisaRix.Portal.Shared.Responses.LeaderboardController;

public class ResponseOfLeaderBoardRanking
{
    public string UserAlias { get; set; }
    public int TotalPoints { get; set; }
    public bool IsCurrentUserScoreRow { get; set; }
    public int Index { get; set; }
    public int TotalScores { get; set; }
}
