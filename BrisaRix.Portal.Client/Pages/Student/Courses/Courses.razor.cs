/*
 * Sets the shared breadcrumb service's page name and URL, narrows the route builder to the current
 * language, then fetches pathways. LoadCoursesAsync fetches portal courses through the same route
 * builder instance that FilterLanguage was called on. Both fetches fall back to an Empty response
 * when the body is null or the request throws.
 */
using System.Net.Http.Json;

using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;


namespace BrisaRix.Portal.Client.Pages.Student.Courses;

[Authorize]
[Layout(typeof(Shared.Layouts.StudentLayout))]
[Route("/courses")]
public partial class Courses
{
    internal PortalCoursesControllerRoutes PortalCoursesControllerRoutes { get; set; } = new();
    private int _quantity = 0;
    [Inject] private IStringLocalizer<Courses> Localizer { get; set; } = default!;
    [Inject] private HttpClient HttpClient { get; init; } = default!;

    [Inject] private IBreadcrumbService BreadcrumbService { get; set; } = default!;

    public ResponseOfGetPathways? _responseOfGetPathways = ResponseOfGetPathways.Empty;

    /// <summary>
    /// Because OnInitialized returns void, the framework does not wait for the fetch. The page
    /// first renders with the Empty default, and the StateHasChanged call re-renders it once the
    /// pathways arrive or the fallback is set.
    /// </summary>
    protected override async void OnInitialized()
    {
        BreadcrumbService.PageName = Localizer["Courses"];
        BreadcrumbService.PageUrl = "/courses";

        PortalCoursesControllerRoutes.FilterLanguage(ExternalCourseControllerRoutes.GetCurrentLanguage());
        
        try
        {
            _responseOfGetPathways = await HttpClient
                .GetFromJsonAsync<ResponseOfGetPathways>
                (
                    PortalCoursesControllerRoutes
                        .GetPathways()
                )
             ?? ResponseOfGetPathways.Empty;
        }
        catch (Exception)
        {
            _responseOfGetPathways = ResponseOfGetPathways.Empty;
        }

        StateHasChanged();
    }

    /// <summary>
    /// Returns the Empty response rather than null when the body is null or the request throws.
    /// </summary>
    public async Task<ResponseOfGetPortalExternalCourses?> LoadCoursesAsync(int pageIndex)
    {
        try
        {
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

    private void QuantityFilterApplied(int quantity)
    {
        this._quantity = quantity;
    }
}
