/*
 * Builds the feedback report path, written out literally as "api/feedbackreport/sendreport"
 * instead of through Root.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class FeedbackRoutes
    {
        internal const string Root = "api/feedbackreport";
        internal const string SendFeedback = "sendreport";

        public static string SendFeedbackReport() => $"api/feedbackreport/{SendFeedback}";
    }
}
