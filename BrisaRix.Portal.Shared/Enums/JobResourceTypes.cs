/*
 * Lists two job resource kinds. Pathway is 0 and is the default, and Course is 1.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum JobResourceTypes
{
    Pathway,

    Course
}
