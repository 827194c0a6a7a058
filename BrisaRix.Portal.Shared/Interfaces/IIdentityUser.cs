namespace BrisaRix.Portal.Shared.Interfaces;

/// <summary>
/// Describes a user information collected from the Identity
/// Server using the /userinfo endpoint.
/// </summary>
public interface IIdentityUser
{
    /// <summary>
    /// Gets or sets the subject of the user.
    /// </summary>
    string Sub { get; set; }

    /// <summary>
    /// Gets or sets the first names of the user.
    /// </summary>
    string FirstNames { get; set; }

    /// <summary>
    /// Gets or sets the last names of the user.
    /// </summary>
    string LastNames { get; set; }

    /// <summary>
    /// Gets the email of the user.
    /// </summary>
    string Email { get; }

    /// <summary>
    /// Gets or sets the phone number of the user.
    /// </summary>
    string PhoneNumber { get; set; }

    /// <summary>
    /// Gets or sets the username of the user.
    /// </summary>
    string Username { get; set; }
}
