/*
 * Editable profile model that implements IUserProfile. It holds names, contact details, a profile
 * image and five social or web links. Each link setter trims surrounding whitespace before
 * storing, so validation and later reads see the trimmed value. Custom attributes limit each link
 * to a fixed URL prefix.
 */
using System.ComponentModel.DataAnnotations;
using BrisaRix.Portal.Client.ViewModels.CustomValidations;
using BrisaRix.Portal.Shared.Interfaces;
using BrisaRix.Portal.Shared.Responses.UserController;

namespace BrisaRix.Portal.Client.ViewModels.Profile;

public class ProfileInformationViewModel : IUserProfile
{
    public string? Sub { get; set; }
    public string? FirstNames { get; set; }
    public string? LastNames { get; set; }
    /// <summary>
    /// Joins the names with a space; a null part becomes empty, so "Ana" and null give "Ana ".
    /// </summary>
    public string FullName => FirstNames + " " + LastNames;
    /// <summary>
    /// Init-only, so the email can be set at construction but not edited through this model.
    /// </summary>
    [EmailAddress] public string? Email { get; init; } = string.Empty;
    public string? PhoneNumber { get; set; }
    public string? Username { get; set; }

    private string? _twitter;
    [AvoidWhiteSpace]
    [OnlyUrlFrom("https://twitter.com/")]
    public string? Twitter
    {
        get => _twitter;
        set => _twitter = value?.Trim();
    }

    private string? _gitHub;
    [AvoidWhiteSpace]
    [OnlyUrlFrom("https://github.com/")]
    public string? GitHub
    {
        get => _gitHub;
        set => _gitHub = value?.Trim();
    }


    private string? _linkedIn;
    [AvoidWhiteSpace]
    [OnlyUrlFrom("https://linkedin.com/in/")]
    public string? LinkedIn
    {
        get => _linkedIn;
        set => _linkedIn = value?.Trim();
    }

    private string? _instagram;
    [AvoidWhiteSpace]
    [OnlyUrlFrom("https://instagram.com/")]
    public string? Instagram
    {
        get => _instagram;
        set => _instagram = value?.Trim();
    }

    private string? _website;

    /// <summary>
    /// Any https address passes the prefix check; the custom message replaces the attribute's
    /// default.
    /// </summary>
    [AvoidWhiteSpace]
    [OnlyUrlFrom("https://", ErrorMessage = "Must start with https://")]
    public string? Website
    {
        get => _website;
        set => _website = value?.Trim();
    }

    public byte[]? ProfileImage { get; set; }

    public ProfileInformationViewModel()
    {
        // No params just to build interface
    }

    /// <summary>
    /// Assigns through the property setters, so link values arriving from the server are trimmed
    /// too.
    /// </summary>
    public ProfileInformationViewModel(ResponseOfGetUser user)
    {
        Sub = user.Sub;
        FirstNames = user.FirstNames;
        LastNames = user.LastNames;
        Email = user.Email;
        PhoneNumber = user.PhoneNumber;
        Username = user.Username;
        ProfileImage = user.ProfileImage;
        Twitter = user.Twitter;
        GitHub = user.GitHub;
        LinkedIn = user.LinkedIn;
        Instagram = user.Instagram;
        Website = user.Website;
    }
}
