/*
 * Lists pathways by numeric id, uuid and name; a new instance starts with an empty list, and Empty
 * is one shared instance.
 */
namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;
public class ResponseOfGetPathways
{
    public IEnumerable<Pathway> Pathways { get; set; } = new List<Pathway>();

    public static readonly ResponseOfGetPathways Empty = new();

    public class Pathway
    {
        public int Id { get; set; }
        public string Uuid { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
