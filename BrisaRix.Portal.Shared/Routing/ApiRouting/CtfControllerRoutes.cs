/*
 * Builds score paths from a Root that begins with a slash, so results such as
 * "/api/score/userScore/all" are root-relative, unlike most routes here.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class CtfControllerRoutes
    {
        private const string Root = "/api/score";
        private const string AllUserScores = "userScore/all";
        private const string UserScore = "userScore";

        public static string GetAllUserScores() => $"{Root}/{AllUserScores}";
        public static string GetUserScore() => $"{Root}/{UserScore}";
    }
}
