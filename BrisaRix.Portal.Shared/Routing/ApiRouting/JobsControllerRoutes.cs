/*
 * Builds job API paths; static methods take ids, while the two paged listings are instance methods
 * that pass page number and size to the inherited HandleQueryValue and append the inherited
 * QueryParameters.
 */
using BrisaRix.Portal.Shared.Pagination;

namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class JobsControllerRoutes: QueryStringHandler
{
    internal const string Root = "api/jobs";
    internal const string Company = "company";
    internal const string Status = "status";

    public static string JobEndpointRoot() => $"{Root}";

    public static string ManageJob(int id) => $"{Root}/{id}";

    /// <summary>
    /// Id 9 gives "api/jobs/status/9", with the status segment before the id.
    /// </summary>
    public static string UpdateStatus(int id) => $"{Root}/{Status}/{id}";
    
    public string GetJobs(int pageNumber, int pageSize)
    {
        HandleQueryValue(nameof(PaginationParameters.PageNumber), pageNumber.ToString());
        HandleQueryValue(nameof(PaginationParameters.PageSize), pageSize.ToString());
        
        return $"{Root}?{QueryParameters}";
    }
    
    /// <summary>
    /// Uses the same paging keys as GetJobs, but under "api/jobs/company".
    /// </summary>
    public string GetCompanyJobs(int pageNumber, int pageSize)
    {
        HandleQueryValue(nameof(PaginationParameters.PageNumber), pageNumber.ToString());
        HandleQueryValue(nameof(PaginationParameters.PageSize), pageSize.ToString());
        
        return $"{Root}/{Company}?{QueryParameters}";
    }
}
