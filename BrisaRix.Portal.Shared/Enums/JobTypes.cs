/*
 * Lists five job types with implicit values 0–4. Fulltime is the default.
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum JobTypes
{
    Fulltime,

    Parttime,

    Internship,

    Contractor,

    Freelancer
}
