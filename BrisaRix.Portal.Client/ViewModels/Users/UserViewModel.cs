/*
 * Read-only display copy of a user response, with the profile image turned into a data URL that
 * can be used as an image source.
 */
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Client.Interfaces;
namespace BrisaRix.Portal.Client.ViewModels.Users;

public class UserViewModel
{
    public UserViewModel(ResponseOfGetUser user) 
    {
        Sub = user.Sub;
        Id = user.Id;
        FirstNames = user.FirstNames;
        LastNames = user.LastNames;
        // Taken from the response as is rather than joined from FirstNames and LastNames.
        FullName = user.FullName;
        Email = user.Email;
        PhoneNumber = user.PhoneNumber;
        Username = user.Username;
        Twitter = user.Twitter;
        GitHub = user.GitHub;
        LinkedIn = user.LinkedIn;
        Instagram = user.Instagram;
        Website = user.Website;

        // Only a non-empty byte array is converted; bytes {1, 2, 3} become
        // "data:image;base64,AQID". Otherwise ProfileImage stays null.
        if (user.ProfileImage != null && user.ProfileImage.Length > 0)
            ProfileImage = $"data:image;base64,{Convert.ToBase64String(user.ProfileImage)}";

    }

    public string Sub { get; init; }
    public int Id { get; init; }
    public string FirstNames { get; init; }
    public string LastNames { get; init; }
    public string FullName { get; init; }
    public string Email { get; init; }
    public string Location { get; init; }
    public string PhoneNumber { get; init; }
    public string Username { get; init; }
    public string Twitter { get; init; }
    public string GitHub { get; init; }
    public string LinkedIn { get; init; }
    public string Instagram { get; init; }
    public string Website { get; init; }
    public string ProfileImage { get; init; }


}
