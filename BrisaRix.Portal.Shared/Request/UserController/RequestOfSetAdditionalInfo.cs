/*
 * Extra user details: first names, last names and phone number.
 */
namespace BrisaRix.Portal.Shared.Request.UserController;

public class RequestOfSetAdditionalInfo
{
    public string FirstNames { get; set; }
    public string LastNames { get; set; }
    public string PhoneNumber { get; set; }
}
