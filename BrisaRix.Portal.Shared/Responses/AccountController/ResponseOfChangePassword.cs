/*
 * Password change result: a status enum value and a message that is empty by default.
 */
using BrisaRix.Portal.Shared.Enums;

namespace BrisaRix.Portal.Shared.Responses.AccountController
{
    public class ResponseOfChangePassword
    {
        public ChangePasswordRequestStatus Status { get; set; }
        public string Message { get; set; } = string.Empty;
    }
}
