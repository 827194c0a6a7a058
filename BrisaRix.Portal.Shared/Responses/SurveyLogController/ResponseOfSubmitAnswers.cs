/*
 * Returns a single optional pathway identifier after answers are submitted.
 */
namespace BrisaRix.Portal.Shared.Responses.SurveyLogController;

public class ResponseOfSubmitAnswers
{
    public string? PathwayUuid { get; set; }
}
