/*
 * Sets an "Enrolled" filter on the route builder during initialisation and builds a single
 * localized breadcrumb that points back to this page. LoadCoursesAsync reads its URL from the same
 * route builder instance that OnInitialized filtered. It turns a null body or any exception into
 * the Empty response.
 */
using System.Net.Http.Json;

using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student.Courses;

[Authorize]
[Layout(typeof(Shared.Layouts.StudentLayout))]
[Route("/enrolledCourses")]
public partial class EnrolledCourses
{
    [Inject] private IStringLocalizer<EnrolledCourses> Localizer { get; set; } = default!;
    internal PortalCoursesControllerRoutes PortalCoursesControllerRoutes { get; set; } = new();
    [Inject] private HttpClient HttpClient { get; init; } = default!;

    private readonly List<MenuBreadcrumbViewModel> _menuItems = [];

    protected override void OnInitialized()
    {
        PortalCoursesControllerRoutes.FilterEnrolledCourses("Enrolled");
        // After this step the list always holds exactly one entry, whatever it held before.
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Enrolled Courses"], "/enrolledCourses"));
    }

    public async Task<ResponseOfGetPortalExternalCourses?> LoadCoursesAsync()
    {
        try
        {
            // A null JSON body falls back to Empty, and the catch below does the same for any
            // exception.
            return await HttpClient
                .GetFromJsonAsync<ResponseOfGetPortalExternalCourses>
                (
                    PortalCoursesControllerRoutes
                        .GetPortalCourses()
                ) ?? ResponseOfGetPortalExternalCourses.Empty;
        }
        catch (Exception)
        {
            return ResponseOfGetPortalExternalCourses.Empty;
        }
    }
}
