using BrisaRix.Portal.Client.Services.PortalServices.PortalServicesContracts;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using static BrisaRix.Portal.Client.Constants.RedirectionConstants;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;
using static BrisaRix.Portal.Client.Constants.RegularExpressionConstants;


namespace BrisaRix.Portal.Client.Components.Profile.ChangePassword
{
    /// <summary>
    ///     Component in responsible for allowing the maintainer of the account either change
    ///     existing password to a new one or to create a new if the account does not have one
    ///     such as external account login being utilized.
    /// </summary>
    public partial class ChangePasswordGroupBox
    {
        #region Properties and Injections

        /// <summary>
        ///     The user trying to change the password.
        /// </summary>
        [Parameter]
        public int UserId { get; set; }

        /// <summary>
        ///     Hands the user back to the login page after the process is completed.
        /// </summary>
        [Inject]
        NavigationManager navigationManager { get; set; }

        /// <summary>
        ///     A service dedicated for handling the account's password.
        /// </summary>
        [Inject]
        private IUserPasswordAPIService? PasswordAPIService { get; set; }

        /// <summary>
        ///     Command for creating new password or updating an existing one.
        /// </summary>
        public ChangePasswordModel? PasswordAPIChildModel { get; set; } = null;

        /// <summary>
        ///     Form instance for editing or creating a new password.
        /// </summary>
        private EditForm? changePasswordUserInformationEditForm;

        /// <summary>
        ///     A service for informing user for auth state change.
        /// </summary>
        [Inject]
        private AuthenticationStateProvider? _authenticationStateProvider { get; set; }

        /// <summary>
        ///     Defined state of the password in DataBase.
        ///     <br></br>
        ///     False = no password is defined
        ///     <br></br>
        ///     True = password is defined
        /// </summary>
        /// <remarks>
        ///     Used for changing component state between Create and Change
        /// </remarks>
        public bool? isPasswordDefined { get; set; } = null;

        /// <summary>
        ///     To avoid runtime error for showing spinner for password, in which matching
        ///     <c> passwordIsSet</c> is set to false on component state initialisation.
        /// </summary>
        public bool passwordIsSet { get; set; } = false;

        #endregion Properties and Injections

        #region Methods

        /// <summary>
        ///     Resets the text entered in the changePasswordUserInformationEditForm to the
        ///     data where all the fields are set to their default value.
        ///     Method is necessary for respectfull creation of new forms.
        /// </summary>
        private void Reset()
        {
            // Resets the validation and modification state of the password form.
            // PasswordAPIChildModel must already be set, since an EditContext built on null
            // throws; the form reference is null until it first renders.
            if (changePasswordUserInformationEditForm is not null)
                changePasswordUserInformationEditForm.EditContext = new EditContext(PasswordAPIChildModel);
        }

        /// <summary>
        ///     Function converts the user from external only account into a account with password.
        /// </summary>
        /// <returns> the operation result wether the user is being converted correctly. </returns>
        public async Task<bool> ConvertExternalOnlyAccount()
        {
            // Ensures the service never receives null; an account with no prior input is sent an
            // empty model.
            if (PasswordAPIChildModel == null)
            {
                PasswordAPIChildModel = new();
            }
            // PasswordAPIService is assumed injected; the null-forgiving operator means a missing
            // registration surfaces here as an exception.
            OperationResultModel convertResult = await PasswordAPIService!.ConvertExternalAccount(UserId, PasswordAPIChildModel);

            if (convertResult.IsSuccess)
            {
                //We reset the states here so there will be no issue when normally updating the password untill the page is refreshed
                PasswordAPIChildModel = null;
                // Clearing isPasswordDefined returns the component to its undecided state, so the
                // next load determines again whether to show Create or Change.
                isPasswordDefined = null;
                (_authenticationStateProvider as PortalAuthenticationStateProvider)!.NotifyUserAuthentication();
                // forceLoad reloads the whole app so the new auth state and password status are
                // read fresh; replace keeps the pre-conversion page out of browser history.
                navigationManager.NavigateTo(ProfileAccountSettingsPath, forceLoad: true, replace: true);
                return true;
            }
            // A failed result with no message returns false silently, without a notification.
            if (convertResult.ErrorMessage != null)
            {
                // The title is built by formatting the localized template with the
                // confirm-password field identifier; the message body comes from the server.
                await ShowNotification(NotificationType.Error, string.Format(Localizer["PasswordValidationConflictingErrorNotificationTitle"], FieldIdentifier.ConfirmPassword), convertResult.ErrorMessage);
            }
            return false;
        }

        #endregion Methods
    }
}
