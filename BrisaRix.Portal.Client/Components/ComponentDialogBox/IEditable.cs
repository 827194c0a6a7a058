/*
 * Marks an object whose editing mode can be read and switched through one flag.
 */
namespace BrisaRix.Portal.Client.Components.ComponentDialogBox;

public interface IEditable
{
    bool IsEditing { get; set; }
}
