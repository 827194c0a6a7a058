/*
 * Carries the old password, the new one and its confirmation for a password change.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IChangePasswordViewModel
{
    string OldPassword { get; set; }

    string NewPassword { get; set; }

    string ConfirmNewPassword { get; set; }
}
