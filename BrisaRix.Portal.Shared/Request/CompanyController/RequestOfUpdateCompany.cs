/*
 * Carries the company fields edited on the profile page. Every string starts empty rather than
 * null.
 */
namespace BrisaRix.Portal.Shared.Request.CompanyController;

/// <summary>
/// The company fields a recruiter edits on the company profile page.
/// </summary>
public class RequestOfUpdateCompany
{
    public string CompanyName { get; set; } = string.Empty;
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string PhoneNumber { get; set; } = string.Empty;
    public string City { get; set; } = string.Empty;
    public string State { get; set; } = string.Empty;
    public string Street { get; set; } = string.Empty;
    /// <summary>
    /// Nullable, so a missing zip code stays null instead of becoming 0.
    /// </summary>
    public int? ZipCode { get; set; }
    public string Website { get; set; } = string.Empty;
    public string LinkedIn { get; set; } = string.Empty;
    /// <summary>
    /// Null when no new image is sent.
    /// </summary>
    public byte[]? ProfileImage { get; set; }
}
