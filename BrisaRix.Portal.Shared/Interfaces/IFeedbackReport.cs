namespace BrisaRix.Portal.Shared.Interfaces;

/// <summary>
/// Feedback report model.
/// </summary>
public interface IFeedbackReport
{
    /// <summary>
    /// Gets or sets the email address
    /// of the user who is sending this data.
    /// </summary>
    string SenderMail { get; set; }

    /// <summary>
    /// Gets or sets the issue title 
    /// as recognized by the user.
    /// </summary>
    string IssueTitle { get; set; }

    /// <summary>
    /// Gets or sets the feedback's location,
    /// if any was given by the user (optional).
    /// </summary>
    string FeedbackLocation { get; set; }

    /// <summary>
    /// Gets or sets the feedback given by the
    /// user, describing an issue.
    /// </summary>
    string Description { get; set; }
}
