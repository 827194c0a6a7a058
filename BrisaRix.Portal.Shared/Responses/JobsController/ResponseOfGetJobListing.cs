/*
 * Holds one page of job listings and a total count. Each job carries display fields, a job type
 * from ResponseOfGetJobTypes, and lists of soft and hard skills.
 */
namespace BrisaRix.Portal.Shared.Responses.JobsController;

public class ResponseOfGetJobListing
{
    public static readonly ResponseOfGetJobListing Empty = new ResponseOfGetJobListing();

    public int TotalJobsCount { get; init; }
    public IEnumerable<Job> JobListing
    {
        get { return _jobListing; }
        // The setter copies any assigned sequence into a new list with ToList, so later changes to
        // the source are not seen; assigning null throws.
        set { _jobListing = value.ToList(); }
    }
    private List<Job> _jobListing = new List<Job>();

    public class Job
    {
        public int Id { get; set; }
        public string Recruiter { get; set; } = string.Empty;
        public string PhotoPath { get; set; }
        public string DetailsPath { get; set; }
        public string Company { get; set; }
        public string Title { get; set; }
        public string Location { get; set; }
        public string Content { get; set; } = string.Empty;
        public ResponseOfGetJobTypes.JobType JobType { get; set; }
        public DateTime TimeSincePublished { get; set; }
        public List<string> SoftSkills { get; set; }
        public List<string> HardSkills { get; set; }
    }
}
