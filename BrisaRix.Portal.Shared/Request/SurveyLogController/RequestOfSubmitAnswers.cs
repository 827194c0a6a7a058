/*
 * Survey submission: a survey name and a list of question-option pairs that starts empty rather
 * than null.
 */
using System.Collections.Generic;

namespace BrisaRix.Portal.Shared.Request.SurveyLogController;

public class RequestOfSubmitAnswers
{
    public string SurveyName { get; set; }
    public List<Answer> Answers { get; set; } = new List<Answer>();

    public class Answer
    {
        public int OptionId { get; set; }
        public int QuestionId { get; set; }
    }
}
