using System.ComponentModel.DataAnnotations;
using BrisaRix.Portal.Client.Interfaces;

namespace BrisaRix.Portal.Client.ViewModels.Profile;

public class ChangePasswordViewModel : IChangePasswordViewModel
{
    [Required(ErrorMessage = "Old Password is required")]
    public string OldPassword { get; set; } = string.Empty;

    [Required(ErrorMessage = "New Password is required")]
    public string NewPassword { get; set; } = string.Empty;

    [Required(ErrorMessage = "Confirm Password is required")]
    public string ConfirmNewPassword { get; set; } = string.Empty;

    /// <summary>
    /// The two new passwords are compared after trimming the ends, so "abc " matches "abc".
    /// </summary>
    public bool IsValid => NewPassword.Trim() == ConfirmNewPassword.Trim();

    /// <summary>
    /// A new instance with all three fields empty on every read, so typing into one form never
    /// fills the next "empty" one.
    /// </summary>
    public static ChangePasswordViewModel Empty => new ChangePasswordViewModel();
}
