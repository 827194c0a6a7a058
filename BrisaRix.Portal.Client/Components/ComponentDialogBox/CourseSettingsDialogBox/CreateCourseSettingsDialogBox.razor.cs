using BrisaRix.Portal.Client.Services.CourseServices.CourseServicesContracts;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Radzen;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;

namespace BrisaRix.Portal.Client.Components.ComponentDialogBox.CourseSettingsDialogBox
{
    /// <summary>
    ///     Dialog box for creating a new course.
    /// </summary>
    public partial class CreateCourseSettingsDialogBox
    {
        #region Properties and Injections

        /// <summary>
        ///     User ID for which the course is being created.
        /// </summary>
        [Parameter]
        public int UserId { get; set; }

        /// <summary>
        ///     Notification service used for displaying notification if, for example,
        ///     connection to the API service could not be established or if the API at
        ///     given rquest ended with failure.
        /// </summary>
        [Inject]
        private NotificationService? notificationService { get; set; }

        /// <summary>
        /// Service used to send the new course to the API.
        /// </summary>
        [Inject]
        private IUserCourseAPIService? UserCourseAPIService { get; set; }

        /// <summary>
        ///     Command for creating new course in the CreateCourseModel.
        /// </summary>
        public CreateCourseModel? CreateCourseChildModel { get; set; } = new CreateCourseModel();

        /// <summary>
        ///     Form instance for editing or creating a new course.
        /// </summary>
        private EditForm? createUserCourseEditForm;

        #endregion Properties and Injections

        #region Methods

        /// <summary>
        ///     Resets the text entered in the createCourseDialogBox and createUserCourseEditForm to the
        ///     data where all the fields are set to their default value.
        ///     Method is necessary for respectfull creation of new forms.
        /// </summary>
        private void Reset()
        {
            // Clears validation state of the course form. CreateCourseChildModel starts as a new
            // instance; if it is ever set to null, this constructor throws.
            if (createUserCourseEditForm is not null)
                createUserCourseEditForm.EditContext = new EditContext(CreateCourseChildModel);
        }

        #endregion Methods
    }
}
