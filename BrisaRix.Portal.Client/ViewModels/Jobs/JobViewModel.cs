/*
 * Job listing card model that wraps the title and content as MarkupString for raw HTML rendering
 * and turns the publish timestamp into whole days.
 */
using static BrisaRix.Portal.Shared.Responses.JobsController.ResponseOfGetJobListing;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.ViewModels.Jobs
{
    public class JobViewModel
    {
        public JobViewModel(Job job)
        {
            this.Id = job.Id;
            this.PhotoPath = job.PhotoPath;
            this.DetailsPath = job.DetailsPath;
            this.Company = job.Company;
            this.Title = new MarkupString(job.Title);
            this.Location = job.Location;
            // Reads JobType.Name, so the response must carry a non-null JobType.
            this.JobType = job.JobType.Name;
            // Despite its name, job.TimeSincePublished is a DateTime here. The elapsed TotalDays
            // is floored: 2.7 days ago gives 2, under one day gives 0, and a timestamp 0.3 days
            // ahead gives -1.
            this.TimeSincePublished = (int)Math.Floor((DateTime.UtcNow - job.TimeSincePublished).TotalDays);
            this.Recruiter = job.Recruiter;
            this.SoftSkills = job.SoftSkills;
            this.HardSkills = job.HardSkills;
            this.HtmlContent = new MarkupString(job.Content);
        }
        public int Id { get; init; }
        public string PhotoPath { get; init; }
        public string DetailsPath { get; init; }
        public string Company { get; init; }
        public MarkupString Title { get; init; }
        public string Location { get; init; }
        public string JobType { get; init; }
        public int TimeSincePublished { get; init; }
        public MarkupString HtmlContent { get; init; }
        public string Recruiter { get; init; }
        public List<string> SoftSkills { get; init; }
        public List<string> HardSkills { get; init; }
    }
}
