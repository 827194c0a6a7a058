namespace BrisaRix.Portal.Shared.Interfaces;

/// <summary>
/// Change password model.
/// </summary>
public interface IChangePasswordModel
{
    /// <summary>
    /// Gets or sets the user subject.
    /// </summary>
    string UserSub { get; set; }

    /// <summary>
    /// Gets or sets the old password.
    /// </summary>
    string OldPassword { get; set; }

    /// <summary>
    /// Gets or sets the new password.
    /// </summary>
    string NewPassword { get; set; }
}
