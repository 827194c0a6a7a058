/*
 * Editable learning goal with id, title, description and an in-progress editing flag.
 */
namespace BrisaRix.Portal.Client.Components.ComponentDialogBox;

public class LearningGoal : IEditable
{
    public int Id { get; set; }
    public string Title { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public bool IsEditing { get; set; }
}
