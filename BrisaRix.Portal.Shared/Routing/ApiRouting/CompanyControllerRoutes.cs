/*
 * Builds company API paths; reading and updating company information share the bare "api/company"
 * path.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class CompanyControllerRoutes
{
    internal const string Root = "api/company";

    public static string GetCompany() => Root;
    
    public static string UpdateCompanyInformation() => Root;
    
    public static string GetCompanyById(int companyId) => $"{Root}/{companyId}";
}
