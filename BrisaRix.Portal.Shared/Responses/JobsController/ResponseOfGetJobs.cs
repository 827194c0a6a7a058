/*
 * Holds a count and a list of jobs, each with a salary range, status, openings, benefits and
 * educational requirement ids.
 */
namespace BrisaRix.Portal.Shared.Responses.JobsController;

public class ResponseOfGetJobs
{
    public class Job
    {
        /// <summary>
        /// Job.Empty is a single shared default job whose collections and strings are null until
        /// set.
        /// </summary>
        public static readonly Job Empty = new();

        public int Id { get; set; }
        public string Title { get; set; }
        public int CompanyId { get; set; }
        public string Location { get; set; }
        public int TypeId { get; set; }
        public DateTime DatePosted { get; set; }
        /// <summary>
        /// Both salary bounds are nullable, so a posting may give one, both or neither.
        /// </summary>
        public double? MinSalary { get; set; }
        public double? MaxSalary { get; set; }
        public string Description { get; set; }
        public int StatusId { get; set; }
        public int Openings { get; set; }
        public ICollection<Benefit> Benefits { get; set; }
        public ICollection<EducationalRequirement> EducationalRequirements { get; set; }

        public class Benefit
        {
            public int Id { get; set; }
            public int TypeId { get; set; }
            public bool IsFromSeed { get; set; }
            public string Name { get; set; } = string.Empty;
        }

        public class EducationalRequirement
        {
            public int Id { get; set; }
            public int ResourceTypeId { get; set; }
        }

    }

    public static readonly ResponseOfGetJobs Empty = new();
    public int Count { get; set; }
    public IEnumerable<Job> JobListing
    {
        get { return _jobListing; }
        // Assigned sequences are copied into a list, so a null assignment throws; Count is set
        // separately and is not derived from this list.
        set { _jobListing = value.ToList(); }
    }
    private List<Job> _jobListing = [];

}
