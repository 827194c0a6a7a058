/*
 * Lists two filtering modes. Matching is 0 and is therefore the default value.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum FilteringCriteria
{
    Matching,

    Interesting
}
