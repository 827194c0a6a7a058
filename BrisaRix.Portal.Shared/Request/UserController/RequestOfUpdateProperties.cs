/*
 * Profile update data implementing four profile interfaces. Identity and name strings default to
 * empty, while each social handle and the website store an empty string as null.
 */
using BrisaRix.Portal.Shared.Interfaces;

namespace BrisaRix.Portal.Shared.Request.UserController;

public class RequestOfUpdateProperties:IUserProfile, IIdentityUser, ISocialMediaHandles, IProfileImage
{
    public string Sub { get; set; } = string.Empty;
    public string FirstNames { get; set; } = string.Empty;
    public string LastNames { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    /// <summary>
    /// PhoneNumber and ProfileImage start null, unlike the empty-string defaults around them.
    /// </summary>
    public string PhoneNumber { get; set; }
    public byte[] ProfileImage { get; set; }
    public string Username { get; set; } = string.Empty;
    private string _twitter;
    private string _gitHub;
    private string _linkedIn;
    private string _instagram;
    private string _website;

    public string Twitter
    {
        get => _twitter;
        // Only an exact empty string maps to null. Whitespace such as " " is kept, and null stays
        // null.
        set => _twitter = value == string.Empty ? null : value;
    }

    public string GitHub
    {
        get => _gitHub;
        set => _gitHub = value == string.Empty ? null : value;
    }

    public string LinkedIn
    {
        get => _linkedIn;
        set => _linkedIn = value == string.Empty ? null : value;
    }

    public string Instagram
    {
        get => _instagram;
        set => _instagram = value == string.Empty ? null : value;
    }

    public string Website
    {
        get => _website;
        set => _website = value == string.Empty ? null : value;
    }
}
