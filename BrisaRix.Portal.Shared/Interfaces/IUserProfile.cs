namespace BrisaRix.Portal.Shared.Interfaces;

/// <summary>
/// The profile fields that the user responses, the update request and the profile view model share.
/// </summary>
public interface IUserProfile
{
}
