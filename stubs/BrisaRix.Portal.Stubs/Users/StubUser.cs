// Stand-in for the portal's user records (identity server account + API profile), as seeded in Data/users.json.
using BrisaRix.Portal.Shared.Responses.UserController;

namespace BrisaRix.Portal.Stubs.Users;

public sealed class StubUser
{
    public int Id { get; set; }
    public string Sub { get; set; } = string.Empty;
    public string Username { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public string FirstNames { get; set; } = string.Empty;
    public string LastNames { get; set; } = string.Empty;
    public string? PhoneNumber { get; set; }
    public string[] Roles { get; set; } = [];
    public string? Twitter { get; set; }
    public string? GitHub { get; set; }
    public string? LinkedIn { get; set; }
    public string? Instagram { get; set; }
    public string? Website { get; set; }
    public bool HasActiveSubscription { get; set; }
    public bool IsNewCompanyUser { get; set; }
    public List<DateTimeOffset> LoginRecords { get; set; } = [];
    public byte[]? ProfileImage { get; set; }

    public StubUser Copy()
    {
        var copy = (StubUser)MemberwiseClone();
        copy.Roles = [.. Roles];
        copy.LoginRecords = [.. LoginRecords];
        return copy;
    }

    public ResponseOfGetUser ToResponse() => new()
    {
        Id = Id,
        Sub = Sub,
        Username = Username,
        Email = Email,
        FirstNames = FirstNames,
        LastNames = LastNames,
        PhoneNumber = PhoneNumber,
        Twitter = Twitter,
        GitHub = GitHub,
        LinkedIn = LinkedIn,
        Instagram = Instagram,
        Website = Website,
        Roles = [.. Roles],
        HasActiveSubscription = HasActiveSubscription,
        IsNewCompanyUser = IsNewCompanyUser,
        ProfileImage = ProfileImage,
    };
}
