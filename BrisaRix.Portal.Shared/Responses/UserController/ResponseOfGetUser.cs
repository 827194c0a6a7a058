/*
 * Holds profile data for one user, with two computed properties: a display name built from the
 * name parts, and a flag for missing profile details.
 */
using BrisaRix.Portal.Shared.Interfaces;

namespace BrisaRix.Portal.Shared.Responses.UserController;

public class ResponseOfGetUser : IUserProfile
{
    public static readonly ResponseOfGetUser Empty = new();

    public int Id { get; set; }
    /// <summary>
    /// Joins the two parts with one space and gives null only when both are empty or whitespace;
    /// first "X" with an empty last name gives "X " with a trailing space.
    /// </summary>
    public string? FullName => string.IsNullOrWhiteSpace(FirstNames + " " + LastNames) ? null : FirstNames + " " + LastNames;

    public string Sub { get; set; } = string.Empty;
    public string FirstNames { get; set; } = string.Empty;
    public string LastNames { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public string Username { get; set; } = string.Empty;
    public string? PhoneNumber { get; set; }
    public string? Twitter { get; set; }
    public string? GitHub { get; set; }
    public string? LinkedIn { get; set; }
    public string? Instagram { get; set; }
    public string? Website { get; set; }
    public IEnumerable<string> Roles { get; set; } = Enumerable.Empty<string>();
    public byte[]? ProfileImage { get; set; }
    /// <summary>
    /// True when any one of first names, last names or phone number is null, empty or whitespace.
    /// </summary>
    public bool ShouldSetAdditionalInfo => 
        string.IsNullOrWhiteSpace(FirstNames) || 
        string.IsNullOrWhiteSpace(LastNames) ||
        string.IsNullOrWhiteSpace(PhoneNumber);
    public bool HasActiveSubscription { get; set; }
    public bool IsNewCompanyUser { get; set; }
}
