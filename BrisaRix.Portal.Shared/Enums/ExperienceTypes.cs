/*
 * Numbering starts at 1, so the default value of 0 matches no named member.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum ExperienceTypes
{
    Technical = 1,

    Other = 2,

    Volunteer = 3
}
