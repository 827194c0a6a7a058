/*
 * Holds the job search filter inputs as optional strings, each starting null.
 */
using System;

namespace BrisaRix.Portal.Client.ViewModels.Jobs
{
    public class JobsFiltersViewModel
    {
        public string? Title { get; set; }
        public string? Company { get; set; }
        public string? Location { get; set; }
        public string? Type { get; set; }
        public string? Date { get; set; }
        public string? Match { get; set; }
    }
}
