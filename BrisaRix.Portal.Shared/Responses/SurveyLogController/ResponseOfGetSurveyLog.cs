/*
 * Carries survey log entries, each with submission, enabled, frequency and target-role settings
 * plus a survey URL; the setter copies input into a private list.
 */
namespace BrisaRix.Portal.Shared.Responses.SurveyLogController
{
    public class ResponseOfGetSurveyLog
    {
        /// <summary>
        /// This field is not readonly, so the shared instance itself can be reassigned.
        /// </summary>
        public static ResponseOfGetSurveyLog Empty = new ResponseOfGetSurveyLog();

        private List<SurveyLog> _surveyLogs = new();

        public IEnumerable<SurveyLog> SurveyLogs
        {
            get => _surveyLogs;
            set => _surveyLogs = value.ToList();
        }

        public class SurveyLog
        {
            public bool IsCurrentSurveySubmitted { get; set; }

            public bool SurveyEnabled { get; set; }

            public string SurveyUrl { get; set; } = string.Empty;

            public string[]? SurveyTargetUserRoles { get; set; }

            public bool SurveyEnabledByFrequency { get; set; }
        }
    }
}
