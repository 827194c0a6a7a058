// Stand-in for the portal's user database: an in-memory, thread-safe store loaded from Data/users.json.
// Reads return copies; every change goes through Update so it is visible to later reads.
namespace BrisaRix.Portal.Stubs.Users;

public sealed class UserStore
{
    private readonly object _gate = new();
    private readonly List<StubUser> _users;

    public UserStore(IEnumerable<StubUser> users) => _users = users.Select(u => u.Copy()).ToList();

    /// <summary>A store holding the users of Data/users.json.</summary>
    public static UserStore LoadSeed() => new(SeedData.Load<List<StubUser>>("users"));

    public IReadOnlyList<StubUser> All()
    {
        lock (_gate) return _users.Select(u => u.Copy()).ToList();
    }

    public StubUser? FindBySub(string? sub)
    {
        lock (_gate) return _users.FirstOrDefault(u => u.Sub == sub)?.Copy();
    }

    public StubUser? FindByUsername(string? username)
    {
        lock (_gate)
            return _users.FirstOrDefault(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase))?.Copy();
    }

    /// <summary>The user whose user name and password match, or null.</summary>
    public StubUser? CheckPassword(string? username, string? password)
    {
        var user = FindByUsername(username);
        return user != null && password != null && user.Password == password ? user : null;
    }

    /// <summary>Applies a change to the stored user; returns the updated copy, or null when the sub is unknown.</summary>
    public StubUser? Update(string sub, Action<StubUser> change)
    {
        lock (_gate)
        {
            var user = _users.FirstOrDefault(u => u.Sub == sub);
            if (user == null) return null;
            change(user);
            return user.Copy();
        }
    }

    /// <summary>Adds a user of another seed file (e.g. the candidate students) unless the sub is already stored.</summary>
    public void Add(StubUser user)
    {
        lock (_gate)
            if (!_users.Any(u => u.Sub == user.Sub)) _users.Add(user.Copy());
    }

    public StubUser? RecordLogin(string sub, DateTimeOffset when) => Update(sub, u => u.LoginRecords.Add(when));

    /// <summary>
    /// For test code only: nothing in the stub grants a role by itself. The new roles reach the
    /// token on the next sign-in or refresh, and GET api/user at once.
    /// </summary>
    public StubUser SetRoles(string username, params string[] roles)
    {
        var user = FindByUsername(username) ?? throw new ArgumentException($"Unknown user '{username}'.", nameof(username));
        return Update(user.Sub, u => u.Roles = [.. roles])!;
    }
}
