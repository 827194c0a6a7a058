/*
 * Declares the route for the additional courses list page with a fixed, unlocalized two-level
 * breadcrumb trail and no data loading of its own.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Courses;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.Pages.Student.Courses;

[Authorize]
[Layout(typeof(Shared.Layouts.StudentLayout))]
[Route("/additionalCourses")]
public partial class AdditionalCourses
{
    /// <summary>
    /// The second entry links to /pathways, not to this page's route.
    /// </summary>
    private readonly MenuBreadcrumbViewModel[] _menuItems = [
        new MenuBreadcrumbViewModel("Learn", null),
        new MenuBreadcrumbViewModel("Courses", "/pathways")
    ];
}
