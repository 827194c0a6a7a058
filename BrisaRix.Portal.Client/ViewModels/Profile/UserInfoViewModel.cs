/*
 * Read model for a user's identity, name, email and profile image, implementing IProfileImage.
 */
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Interfaces;
using System.ComponentModel.DataAnnotations;

namespace BrisaRix.Portal.Client.ViewModels.Profile;

public class UserInfoViewModel : IProfileImage
{
    public int Id { get; set; }
    public string? FirstNames { get; set; }
    public string? LastNames { get; set; }
    /// <summary>
    /// Joins the names with a space; a null part becomes empty, e.g. "Ana" and null give "Ana ".
    /// </summary>
    public string FullName => FirstNames + " " + LastNames;
    [EmailAddress] public string? Email { get; init; } = string.Empty;
    public string? Username { get; set; }
    public byte[]? ProfileImage { get; set; }

    public UserInfoViewModel()
    {
        // no parameters to run interface
    }

    /// <summary>
    /// Copies only identity, name, email and image fields; phone and links from the response are
    /// not kept.
    /// </summary>
    public UserInfoViewModel(ResponseOfGetUser user)
    {
        Id = user.Id;
        FirstNames = user.FirstNames;
        LastNames = user.LastNames;
        Username = user.Username;
        Email = user.Email;
        ProfileImage = user.ProfileImage;
    }
}
