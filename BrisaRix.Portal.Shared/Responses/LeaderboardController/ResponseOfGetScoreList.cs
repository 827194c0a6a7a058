/*
 * Holds leaderboard rows and a total score count, with the setter copying any assigned rows into a
 * list.
 */
namespace BrisaRix.Portal.Shared.Responses.LeaderboardController;

public class ResponseOfGetScoreList
{
    public static readonly ResponseOfGetScoreList Empty = new ResponseOfGetScoreList();

    public IEnumerable<UserScore> UserScores 
    { 
        get { return _scores; }
        set { _scores = value.ToList(); }
    }
    public int TotalScores { get; set; }
    private List<UserScore> _scores = new List<UserScore>();

    public class UserScore
    {
        public string UserAlias { get; set; } = string.Empty;
        public int UserId { get; set; }
        public IEnumerable<int> Scores { get; set; } = new List<int>();
        /// <summary>
        /// Sums Scores on each read: scores 10, 5 and 20 give 35, an empty list gives 0, and an int
        /// overflow throws OverflowException.
        /// </summary>
        public int TotalPoints => Scores.Sum();
        public bool IsCurrentUser { get; set; }
        public int Index { get; set; }
    }
}
