/*
 * Feedback form whose three fields start empty and are Required. Required rejects empty strings by
 * default, so a new form fails validation until each field is filled; Empty is one shared
 * instance.
 */
using System.ComponentModel.DataAnnotations;

namespace BrisaRix.Portal.Client.ViewModels.Feedback
{
    public class FeedbackViewModel
    {
        [Required(ErrorMessage = "Please, provide an issue title")]
        public string IssueTitle { get; set; } = string.Empty;

        [Required(ErrorMessage = "Please, tell us where you found the issue")]
        public string FeedbackLocation { get; set; } = string.Empty;

        [Required(ErrorMessage = "Please, tell us a few details about the issue")]
        public string Description { get; set; } = string.Empty;

        public static readonly FeedbackViewModel Empty= new FeedbackViewModel();
    }
}
