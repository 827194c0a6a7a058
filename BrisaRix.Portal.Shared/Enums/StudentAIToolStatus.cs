/*
 * Lists three tool states with values 0–2. The default is Active, not Unknown.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum StudentAIToolStatus
{
    Active,

    Inactive,

    Unknown
}
