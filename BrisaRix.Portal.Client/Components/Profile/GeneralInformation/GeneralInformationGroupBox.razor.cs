using BrisaRix.Portal.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Services.PortalServices.PortalServicesContracts;
using BrisaRix.Portal.Shared.Interfaces;
using BrisaRix.Portal.Client.Services.CourseServices.CourseServicesContracts;
using static BrisaRix.Portal.Shared.Utils.SystemRoleUtils;
using static BrisaRix.Portal.Shared.Constants.PortalSystemRoleConstants;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;

namespace BrisaRix.Portal.Client.Components.Profile.GeneralInformation
{
    /// <summary>
    ///     Displays user's information in <c>InformationTextField</c>.
    ///     Contains basic user information, but not everything. The rest will be
    ///     displayed in a different component. Maybe something for the future.
    ///     Even if seperate in the future, for now a lot of settings... like connecting
    ///     account etc. should be anyway.
    /// </summary>
    public partial class GeneralInformationGroupBox
    {
        #region Properties and Injections

        /// <summary>
        ///     Service for collecting all required user information necessary for
        ///     displaying them in the profile settings window.
        /// </summary>
        [Inject]
        private IUserProfileAPIService UserProfileAPIService { get; set; } = null!;

        /// <summary>
        ///     Service used for determining whether the user is logged in.
        /// </summary>
        [Inject]
        private AuthenticationStateProvider? _authenticationStateProvider { get; set; }


        /// <summary>
        ///     Model for editing the general information form.
        ///     Stores user's full name, bio/description, current organization and current job.
        /// </summary>
        private EditGeneralInformationModel generalEditModel = new EditGeneralInformationModel();

        /// <summary>
        ///     Form instance fpr editing the general information form.
        /// </summary>
        private EditForm? generalUserInformationForm;

        /// <summary>
        ///     Menu with available languages for editing and showing user's languages.
        /// </summary>
        private InputSelect<string>? languageMenu;

        /// <summary>
        /// Service for users.
        /// </summary>
        [Inject]
        IUserService userService { get; set; } = null!;

        /// <summary>
        /// Service for managing users courses and courses in general.
        /// </summary>
        [Inject]
        ICourseService? CourseService { get; set; } = null!;

        /// <summary>
        /// Organization user is a member of.
        /// </summary>
        private OrganizationModel userOrganization = null!;

        #endregion Properties and Injections

        #region Methods

        /// <summary>
        ///     Resets the text entered in the generalUserInformationForm to the
        ///     data the user is used to seeing. Also resets any viewing changes.
        /// </summary>
        private void Reset()
        {
            // Replacing the EditContext discards field modification flags and validation messages,
            // so the form stops showing errors from the last edit. The model object itself is
            // kept, so any values already typed into it stay. When the form has not rendered yet
            // the reference is null and nothing happens.
            if (generalUserInformationForm is not null) generalUserInformationForm.EditContext = new EditContext(generalEditModel);
        }


        #endregion Methods
    }
}
