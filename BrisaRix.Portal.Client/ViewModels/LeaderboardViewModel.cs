/*
 * Turns one leaderboard ranking entry into a table row for display.
 */
using BrisaRix.Portal.Shared.Responses.LeaderboardController;

namespace BrisaRix.Portal.Client.ViewModels;

public class LeaderboardViewModel
{
    /// <summary>
    /// `index` is the zero-based list position, so index 0 gives rank 1. Only the current user's
    /// row gets the highlight CSS classes; other rows get an empty class.
    /// </summary>
    public LeaderboardViewModel(ResponseOfLeaderBoardRanking leaderboard, int index)
    {
        UserAlias = leaderboard.UserAlias;
        TotalPoints = leaderboard.TotalPoints;
        RowClass = leaderboard.IsCurrentUserScoreRow ? "text-danger fw-bolder" : string.Empty;
        Rank = index + 1;
    }


    public string UserAlias { get; set; }
    public int TotalPoints { get; set; }
    public string RowClass { get; set; }
    public int Rank { get; init; }
}
