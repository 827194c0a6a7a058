/*
 * Lists three outcomes with values 0–2. The default value is Incorrect, not Success.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum ChangePasswordRequestStatus
{
    Incorrect,
    Invalid,
    Success
}
