using BrisaRix.Portal.Client.Services.CourseServices.CourseServicesContracts;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;

namespace BrisaRix.Portal.Client.Components.Profile.CertificationSection
{
    /// <summary>
    ///     Component for displaying user's certifications in the user's profile and
    ///     also allowing to create new, edit or delete existing ones.
    /// </summary>
    public partial class CertificationGroupBox
    {
        #region Properties and Injections
        /// <summary>
        ///     Command for creating new certification or updating existing one.
        /// </summary>
        public UserCertificationModel? UserCertificationChildModel { get; set; } = null;

        /// <summary>
        ///     Form instance for editing or creating a new certification.
        /// </summary>
        private EditForm? createCertificationUserInformationEditForm;

        #endregion Properties and Injections

        #region Methods

        /// <summary>
        ///     Resets the text entered in the createCertificationUserInformationEditForm to the
        ///     data where all the fields are set to their default value.
        ///     Method is necessary for respectfull creation of new forms.
        /// </summary>
        private void Reset()
        {
            // Swapping the EditContext clears validation state for the certification form but
            // keeps the current model values. UserCertificationChildModel must be non-null here,
            // because an EditContext cannot be built around null.
            if (createCertificationUserInformationEditForm is not null)
                createCertificationUserInformationEditForm.EditContext = new EditContext(UserCertificationChildModel);
        }

        #endregion Methods
    }
}
