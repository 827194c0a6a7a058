/*
 * Lists two languages. English is 0 and is the default value.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum Language
{
    English,

    Spanish
}
