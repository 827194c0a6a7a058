/*
 * Holds the current page name and URL for breadcrumb display and raises OnBreadcrumbChanged
 * whenever either is set to a different value. Assigning the same value again raises nothing, and
 * NotifyBreadcrumbChanged can be called directly to make subscribers run.
 */
using BrisaRix.Portal.Client.Interfaces;

namespace BrisaRix.Portal.Client.Services;

public class BreadcrumbService : IBreadcrumbService
{
    private string _pageName;
    private string _pageUrl;
    public event Func<Task> OnBreadcrumbChanged;

    public string PageName
    {
        get => _pageName;
        set
        {
            if (_pageName != value)
            {
                _pageName = value;
                NotifyBreadcrumbChanged();
            }
        }
    }

    public string PageUrl
    {
        get => _pageUrl;
        set
        {
            if (_pageUrl != value)
            {
                _pageUrl = value;
                NotifyBreadcrumbChanged();
            }
        }
    }

    public void NotifyBreadcrumbChanged()
    {
        OnBreadcrumbChanged?.Invoke();
    }
}
