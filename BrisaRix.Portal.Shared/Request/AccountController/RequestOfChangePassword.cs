/*
 * Carries the old and new password and UserSub for a password change, exposed through
 * IChangePasswordModel.
 */
using BrisaRix.Portal.Shared.Interfaces;

namespace BrisaRix.Portal.Shared.Request.AccountController
{
    public class RequestOfChangePassword : IChangePasswordModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string UserSub { get; set; }
    }
}
