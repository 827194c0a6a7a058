/*
 * Lists job types read from the JSON id and name keys. The JobTypes setter copies any assigned
 * sequence into a list, so a null assignment throws, and Empty is one shared instance.
 */
using System.Text.Json.Serialization;

namespace BrisaRix.Portal.Shared.Responses.JobsController;

public class ResponseOfGetJobTypes
{
    public static readonly ResponseOfGetJobTypes Empty = new ResponseOfGetJobTypes();
    public IEnumerable<JobType> JobTypes
    {
        get { return _jobTypes; }
        set { _jobTypes = value.ToList(); }
    }
    private List<JobType> _jobTypes = new List<JobType>();
    public class JobType
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;
    }
}
