/*
 * Reports only whether a survey has been completed.
 */
namespace BrisaRix.Portal.Shared.Responses.SurveyLogController
{
    public class ResponseOfGetSurveyStatus
    {
        public bool IsSurveyCompleted { get; set; }
    }
}
