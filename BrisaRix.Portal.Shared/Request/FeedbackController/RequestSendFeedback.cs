/*
 * Feedback report with sender mail, issue title, location and description, each empty by default,
 * exposed through IFeedbackReport.
 */
using BrisaRix.Portal.Shared.Interfaces;

namespace BrisaRix.Portal.Shared.Request.FeedbackController
{
    public class RequestSendFeedback:IFeedbackReport
    {
        public string SenderMail { get; set; } = string.Empty;
        public string IssueTitle { get; set; } = string.Empty;
        public string FeedbackLocation { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
}
