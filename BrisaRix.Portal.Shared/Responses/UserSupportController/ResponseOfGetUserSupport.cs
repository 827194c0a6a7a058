/*
 * Reports how many user support attempts remain.
 */
namespace BrisaRix.Portal.Shared.Responses.UserSupportController;

public class ResponseOfGetUserSupport
{
    public static readonly ResponseOfGetUserSupport Empty = new();

    public int AttemptsLeft { get; set; }
}
