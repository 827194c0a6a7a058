/*
 * Holds the recruiter's company with the same editable fields as RequestOfUpdateCompany, plus Id
 * and RecruiterName.
 */
namespace BrisaRix.Portal.Shared.Responses.CompanyController;

/// <summary>
/// The signed-in recruiter's company.
/// </summary>
public class ResponseOfGetCompany
{
    /// <summary>
    /// One shared instance, so changing its fields changes them for every code path that holds
    /// Empty.
    /// </summary>
    public static readonly ResponseOfGetCompany Empty = new();

    public int Id { get; set; }
    public string CompanyName { get; set; } = string.Empty;
    public string RecruiterName { get; set; } = string.Empty;
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string PhoneNumber { get; set; } = string.Empty;
    public string City { get; set; } = string.Empty;
    public string State { get; set; } = string.Empty;
    public string Street { get; set; } = string.Empty;
    public int? ZipCode { get; set; }
    public string Website { get; set; } = string.Empty;
    public string LinkedIn { get; set; } = string.Empty;
    /// <summary>
    /// Has no initializer, so it is null until set, unlike the empty-string defaults above.
    /// </summary>
    public byte[] ProfileImage { get; set; }
}
