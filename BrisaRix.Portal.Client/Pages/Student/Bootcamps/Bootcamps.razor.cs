/*
 * Authorized student page at /bootcamp that builds a two-level localized breadcrumb and fetches
 * the bootcamp program list. OnInitialized calls FilterByCurrentLanguage on its route helper.
 * LoadBootcampsAsync then passes that helper's query parameters into the bootcamps URL, so loading
 * should happen after initialization.
 */
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using ExternalCourseController = BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Components.Programs;

namespace BrisaRix.Portal.Client.Pages.Student.Bootcamps;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/bootcamp")]
public partial class Bootcamps : ComponentBase
{
    internal ApiRouting.PortalCoursesControllerRoutes PortalCoursesControllerRoutes { get; set; } = new();

    [Inject]
    private IStringLocalizer<Bootcamps> Localizer { get; set; } = null!;

    /// <summary>
    /// Starts empty and is filled in OnInitialized, which clears it first so repeated
    /// initialization does not duplicate entries.
    /// </summary>
    private readonly List<MenuBreadcrumbViewModel> _menuItems =
    [

    ];

    [Inject]
    HttpClient HttpClient { get; init; } = null!;

    protected override void OnInitialized()
    {
        _menuItems.Clear();
        this._menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Learn"]));
        this._menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Bootcamps"], "/bootcamp"));
        this.PortalCoursesControllerRoutes.FilterByCurrentLanguage();
    }

    public async Task<ExternalCourseController.ResponseOfGetPrograms> LoadBootcampsAsync()
    {
        try
        {
            // If the response body is JSON null, the page gets Empty instead of null.
            return await HttpClient.GetFromJsonAsync<ExternalCourseController.ResponseOfGetPrograms>(new ApiRouting.ExternalCourseControllerRoutes { QueryParameters = PortalCoursesControllerRoutes.QueryParameters }.GetBootcamps()) ?? ExternalCourseController.ResponseOfGetPrograms.Empty;
        }
        catch (Exception)
        {
        }
        // Reached only when the request or deserialization throws. Every exception is swallowed,
        // whether a network error, a non-success status or malformed JSON, so the page gets Empty.
        return ExternalCourseController.ResponseOfGetPrograms.Empty;
    }
}
