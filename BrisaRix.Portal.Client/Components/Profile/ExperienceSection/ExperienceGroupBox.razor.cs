using BrisaRix.Portal.Client.Services.CourseServices.CourseServicesContracts;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;

namespace BrisaRix.Portal.Client.Components.Profile.ExperienceSection
{
    /// <summary>
    ///     Component for displaying user's experience and allowing to create new, edit or delete existing ones.
    ///     The component also displays user's experience point.
    /// </summary>
    public partial class ExperienceGroupBox
    {
        #region Properties and Injections

        /// <summary>
        ///     User ID for whom the experiences are displayed/managed.
        /// </summary>
        [Parameter]
        public int UserId {  get; set; }

        /// <summary>
        /// Service for managing users courses and courses in general.
        /// </summary>
        [Inject]
        public ICourseService? CourseService { get; set; }

        /// <summary>
        ///     Command for creating new experience or updating existing one.
        /// </summary>
        public UserExperienceModel? UserExperienceChildModel { get; set; } = null;

        /// <summary>
        ///     Form instance for editing or creating a new experience.
        /// </summary>
        private EditForm? experienceUserInformationEditForm;

        #endregion Properties and Injections

        #region Methods

        /// <summary>
        ///     Resets the text entered in the experienceUserInformationForm to the
        ///     data where all the fields are set to their default value.
        ///     Method is necessary for respectfull creation of new forms.
        /// </summary>
        private void Reset()
        {
            // A fresh EditContext clears validation messages and modified-field state for the
            // experience form. If UserExperienceChildModel is null at this point, the EditContext
            // constructor throws, so a model must be assigned before resetting.
            if (experienceUserInformationEditForm is not null)
                experienceUserInformationEditForm.EditContext = new EditContext(UserExperienceChildModel);
        }

        #endregion Methods
    }
}
