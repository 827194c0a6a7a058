/*
 * Carries a survey's questions, each with its ordered options; the Questions setter copies
 * whatever sequence it receives into a private list that the getter returns.
 */
namespace BrisaRix.Portal.Shared.Responses.SurveyLogController
{
    public class ResponseOfGetQuestions
    {
        /// <summary>
        /// This is a shared instance, and its question list can still be replaced through the
        /// public setter.
        /// </summary>
        public static readonly ResponseOfGetQuestions Empty = new();

        private List<Question> _questions = new();

        public IEnumerable<Question> Questions
        {
            get => _questions;
            // ToList builds a new list, so later changes to the source sequence do not appear
            // here; a null value throws.
            set => _questions = value.ToList();
        }

        public class Question
        {
            public int Id { get; set; }

            public int Order { get; set; }

            public string? QuestionText { get; set; }

            public List<Option> Options { get; set; } = new();
        }

        public class Option
        {
            public int Id { get; set; }

            public int Order { get; set; }

            public int QuestionId { get; set; }

            public string? OptionText { get; set; }

            public string? Answer { get; set; }
        }
    }
}
