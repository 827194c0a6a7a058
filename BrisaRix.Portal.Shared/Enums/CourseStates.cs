/*
 * Lists four course states with implicit values 0–3. NotStarted is the default.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum CourseStates
{
    NotStarted,

    Enrolled,

    InProgress,

    Completed
}
