using BrisaRix.Portal.Shared.Pagination;

namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

/// <summary>
/// This inherits query state from QueryStringHandler, so values added by earlier calls stay in
/// later routes built on the same instance.
/// </summary>
public class EventsControllerRoutes: QueryStringHandler
{
    internal const string Root = "api/events";
    internal const string Listing = "listing";
    
    /// <summary>
    /// Api endpoint for getting custom events
    /// </summary>
    /// <param name="pageNumber">Valid page number to begin with pagination</param>
    /// <param name="pageSize">Valid number of elements by page</param>
    /// <returns></returns>
    public string GetEventListingRoute(int pageNumber, int pageSize)
    {
        // Keys use the PaginationParameters property names, so renaming those properties changes
        // the query keys.
        HandleQueryValue(nameof(PaginationParameters.PageNumber), pageNumber.ToString());
        HandleQueryValue(nameof(PaginationParameters.PageSize), pageSize.ToString());
        return $"{Root}/{Listing}?{QueryParameters}";
    }
}
