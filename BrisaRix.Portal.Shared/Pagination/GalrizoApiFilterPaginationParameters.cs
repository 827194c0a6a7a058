/*
 * Adds optional title, company, location, type, date and match filters to the inherited page
 * number and size.
 */
using System;

namespace BrisaRix.Portal.Shared.Pagination
{
    public class GalrizoApiFilterPaginationParameters : PaginationParameters
    {
        public string Title { get; set; }
        public string Company { get; set; }
        public string Location { get; set; }
        public int? Type { get; set; }
        public DateTime? Date { get; set; }
        public string Match { get; set; }
    }
}
