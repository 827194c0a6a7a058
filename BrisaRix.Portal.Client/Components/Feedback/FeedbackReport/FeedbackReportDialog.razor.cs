using BrisaRix.Portal.Client.Services.PortalServices.PortalServicesContracts;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;

namespace BrisaRix.Portal.Client.Components.Feedback.FeedbackReport
{
    /// <summary>
    ///     Dialog for creating a feedback report.
    /// </summary>
    public partial class FeedbackReportDialog
    {
        #region Properties and Injections

        /// <summary>
        ///     User ID for whom the feedback report is being created.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        ///     Command for creating new feedback report or updating existing one.
        /// </summary>
        public UserFeedbackReportModel? UserFeedbackReportChildModel { get; set; } = null;

        /// <summary>
        ///     Form instance for editing or creating a new feedback report.
        /// </summary>
        private EditForm? createFeedbackUserInformationEditForm;

        #endregion Properties and Injections

        #region Methods

        /// <summary>
        ///     Resets the text entered in the createFeedbackUserInformationEditForm to the
        ///     data where all the fields are set to their default value.
        /// </summary>
        private void Reset()
        {
            // Clears validation state of the feedback form while keeping the entered values.
            // UserFeedbackReportChildModel must be non-null, or constructing the EditContext
            // throws.
            if (createFeedbackUserInformationEditForm is not null)
                createFeedbackUserInformationEditForm.EditContext = new EditContext(UserFeedbackReportChildModel);
        }

        #endregion Methods
    }
}
