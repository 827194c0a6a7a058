namespace BrisaRix.Portal.Shared.Interfaces;

/// <summary>
/// Describes an object that exposes a user's avatar
/// image. 
/// </summary>
public interface IProfileImage
{
    /// <summary>
    /// Gets or sets the profile image of the user.
    /// </summary>
    byte[] ProfileImage { get; set; }
}
