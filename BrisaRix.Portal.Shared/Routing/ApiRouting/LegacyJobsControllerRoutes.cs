/*
 * Builds legacy job API paths; the listing route carries page number and size plus any filters set
 * on the same instance, and each Filter method passes one named value to the inherited
 * HandleQueryValue.
 */
using BrisaRix.Portal.Shared.Pagination;

namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class LegacyJobsControllerRoutes: QueryStringHandler
    {
        internal const string Root = "api/legacy/jobs";
        internal const string Listing = "listing";
        internal const string JobTypes = "types";

        public static string GetJobTypes() => $"api/legacy/jobs/{JobTypes}";

        public static string GetJobById(int jobId) => $"{Root}/{jobId}";
        
        /// <summary>
        /// Returns the endpoint to get UserJobDto(s)
        /// on the index page.
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public string GetJobListingRoute(int pageNumber, int pageSize)
        {
            // The route becomes "api/legacy/jobs/listing?" followed by the inherited
            // QueryParameters text, with the paging keys "PageNumber" and "PageSize" taken from
            // the PaginationParameters property names.
            HandleQueryValue(nameof(PaginationParameters.PageNumber), pageNumber.ToString());
            HandleQueryValue(nameof(PaginationParameters.PageSize), pageSize.ToString());

            return $"{Root}/{Listing}?{QueryParameters}";
        }

        /// <summary>
        /// Filter values are passed as given under fixed keys: Title, Company, Location, Type, Date
        /// and Match.
        /// </summary>
        public void FilterTitle(string value) => HandleQueryValue("Title", value);

        public void FilterCompany(string value) => HandleQueryValue("Company", value);

        public void FilterLocation(string value) => HandleQueryValue("Location", value);

        public void FilterType(string value) => HandleQueryValue("Type", value);

        public void FilterDate(string value) => HandleQueryValue("Date", value);

        public void FilterMatch(string value) => HandleQueryValue("Match", value);
    }
}
