namespace BrisaRix.Portal.Shared.Enums;

/// <summary>
/// Enumerates the types of job statuses.
/// Published means that the job is available for applicant pool.
/// </summary>
public enum JobStatus
{
    /// <summary>
    /// Published is 0, so an unset status reads as Published.
    /// </summary>
    Published,

    NotPublished
}
