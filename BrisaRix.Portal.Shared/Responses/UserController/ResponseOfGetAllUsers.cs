/*
 * Pairs a user count with a sequence of user records; the count is set separately and is not
 * derived from the sequence.
 */
namespace BrisaRix.Portal.Shared.Responses.UserController;

public class ResponseOfGetAllUsers
{
    public static readonly ResponseOfGetAllUsers Empty = new();

    public int UsersCount { get; set; }
    public IEnumerable<ResponseOfGetUser> Users { get; set; } = Enumerable.Empty<ResponseOfGetUser>();
}
