/*
 * Builds survey API paths; getting and adding a survey log share "api/survey", and listing
 * questions and submitting answers share "api/survey/surveys", differing only in the query.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class SurveyControllerRoutes
    {
        internal const string Root = "api/survey";
        internal const string Surveys = "surveys";
        internal const string SurveyStatus = "surveys/status";
        
        internal const string PathwaySuggestion = "pathway-suggestion";

        public static string GetSurveyLog() => $"{Root}";

        public static string AddSurveyLog() => $"{Root}";

        /// <summary>
        /// Name "s" gives "api/survey/surveys/status?surveyName=s", with the name appended as
        /// given.
        /// </summary>
        public static string GetSurveyStatus(string surveyName) => $"{Root}/{SurveyStatus}?surveyName={surveyName}";

        public static string GetAllQuestions(string surveyName) => $"{Root}/{Surveys}?surveyName={surveyName}";
        
        /// <summary>
        /// Spells out the root rather than using Root, as GetPathwaySuggestion also does.
        /// </summary>
        public static string SubmitAnswers() => $"api/survey/{Surveys}";
        
        public static string GetPathwaySuggestion() => $"api/survey/{PathwaySuggestion}";
    }
}
