/*
 * Editable content entry holding an id, a title and an editing flag.
 */
namespace BrisaRix.Portal.Client.Components.ComponentDialogBox;

public class ContentOverview : IEditable
{
    public int Id { get; set; }
    public string Title { get; set; } = string.Empty;
    public bool IsEditing { get; set; }
}
