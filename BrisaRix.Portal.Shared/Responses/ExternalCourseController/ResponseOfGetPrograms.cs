/*
 * Holds one page of programs, with links to the next and previous pages and a total count. Each
 * program gives its card data, an estimated yearly salary, and in-process and free flags.
 */
namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfGetPrograms
{
    public IEnumerable<Program> Programs { get; set; } = new List<Program>();

   public string NextPageUrl { get; set; }

    public string PreviousPageUrl { get; set; }

    public int Count { get; set; }

    public static readonly ResponseOfGetPrograms Empty = new();

    public class Program
    {
        public string Uuid { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Type { get; set; }
        public string CardImageUrl { get; set; }
        public int EstimatedYearlySalary { get; set; }
        public bool IsInProcess { get; set; }
        public bool IsFree { get; set; }
    }
}
