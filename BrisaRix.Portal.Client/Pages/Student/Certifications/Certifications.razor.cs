/*
 * Authorized student page at /certifications that shows a one-item localized breadcrumb and
 * fetches the certification program list. LoadCertificationsAsync builds its URL from a new
 * ExternalCourseControllerRoutes that carries this page's query parameters. Unlike the bootcamp
 * page, no language filter is applied before loading.
 */
#region

using System.Net.Http.Json;
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using ExternalCourseController = BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

#endregion

namespace BrisaRix.Portal.Client.Pages.Student.Certifications;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/certifications")]
public partial class Certifications : ComponentBase
{
    internal ApiRouting.PortalCoursesControllerRoutes PortalCoursesControllerRoutes { get; set; } = new();

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;

    [Inject]
    private IStringLocalizer<Certifications> Localizer { get; set; } = null!;

    /// <summary>
    /// On initialization, this linked entry is discarded and replaced by a localized entry with no
    /// link.
    /// </summary>
    private readonly List<MenuBreadcrumbViewModel> _menuItems =
    [
        new("Certifications", "/certifications")
    ];

    protected override void OnInitialized()
    {
        _menuItems.Clear();
        this._menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Certifications"]));
    }

    public async Task<ExternalCourseController.ResponseOfGetPrograms> LoadCertificationsAsync()
    {
        try
        {
            // If the response body is JSON null, the caller gets Empty instead of null.
            return await HttpClient.GetFromJsonAsync<ExternalCourseController.ResponseOfGetPrograms>(new ApiRouting.ExternalCourseControllerRoutes { QueryParameters = PortalCoursesControllerRoutes.QueryParameters }.GetCertifications()) ?? ExternalCourseController.ResponseOfGetPrograms.Empty;
        }
        catch (Exception)
        {
        }

        // Reached only when the request or deserialization throws. Every exception is swallowed,
        // so callers get Empty rather than an error.
        return ExternalCourseController.ResponseOfGetPrograms.Empty;
    }
}
