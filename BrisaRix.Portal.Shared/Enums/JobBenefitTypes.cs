namespace BrisaRix.Portal.Shared.Enums;

/// <summary>
/// Enumerates the type of job benefits.
/// </summary>
public enum JobBenefitTypes
{
    /// <summary>
    /// Benefit with monetary value, that can be quantified.
    /// </summary>
    Monetary,

    /// <summary>
    /// Benefit that is valuable, but not quantifiable.
    /// </summary>
    Perk
}
