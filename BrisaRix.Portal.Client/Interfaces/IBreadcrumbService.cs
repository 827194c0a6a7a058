/*
 * Holds the current page name and URL, and raises an async event when notified of a change.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IBreadcrumbService
{
    string PageName { get; set; }
    string PageUrl { get; set; }
    event Func<Task> OnBreadcrumbChanged;
    
    void NotifyBreadcrumbChanged();
}
