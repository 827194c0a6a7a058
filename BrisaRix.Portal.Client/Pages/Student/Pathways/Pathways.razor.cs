/*
 * Authorized /pathways page that hands a loader delegate to a PathwayList child instead of
 * fetching data itself. On initialization it writes a localized page name and the "/pathways" URL
 * into the injected breadcrumb service. The render tree wraps the content in AuthorizeView:
 * authorized users get PathwayList with LoadPathwaysAsync, and others see a localized login
 * message. LoadPathwaysAsync catches every exception and maps a null body to Empty, so it returns
 * either the response or Empty.
 */
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http.Json;
using Microsoft.Extensions.Localization;
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;

namespace BrisaRix.Portal.Client.Pages.Student.Pathways;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/pathways")]
public class Pathways : ComponentBase
{
    [Inject]
    private HttpClient HttpClient { get; init; } = null!;

    /// <summary>
    /// Builds the pathways request URL in LoadPathwaysAsync.
    /// </summary>
    internal ExternalCourseControllerRoutes ExternalCourseControllerRoutes { get; set; } = new();

    [Inject]
    private IStringLocalizer<Pathways> Localizer { get; set; } = null!;

    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = null!;

    private readonly List<MenuBreadcrumbViewModel> _menuItems = new()
    {
        new MenuBreadcrumbViewModel("Pathways", "/pathways")
    };

    protected override void OnInitialized()
    {
        // Breadcrumb data goes to the service, not to a local list rendered by this page.
        BreadcrumbService.PageName = Localizer["Pathways"];
        BreadcrumbService.PageUrl = "/pathways";
    }

    /// <summary>
    /// Because any failure becomes Empty, callers cannot tell a failed request apart from a server
    /// reply with no pathways.
    /// </summary>
    public async Task<ResponseOfGetPrograms> LoadPathwaysAsync()
    {
        try
        {
            var listOfPathways = await HttpClient.GetFromJsonAsync<ResponseOfGetPrograms>(ExternalCourseControllerRoutes.GetPathways());

            return listOfPathways ?? ResponseOfGetPrograms.Empty;
        }
        catch (Exception _)
        {
            return ResponseOfGetPrograms.Empty;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // AuthorizeView checks the authentication state at render time and picks one of the two
        // fragments below.
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(_ => authorizedBuilder =>
        {
            authorizedBuilder.OpenElement(2, "div");
            authorizedBuilder.AddAttribute(3, "class", "row");
            authorizedBuilder.OpenElement(4, "div");
            authorizedBuilder.AddAttribute(5, "class", "container portal-container");
            authorizedBuilder.OpenElement(6, "div");
            authorizedBuilder.AddAttribute(7, "class", "row w-100 ms-1");
            authorizedBuilder.OpenComponent<PathwayList>(8);
            // Only the delegate is passed, so PathwayList decides when and how often to load, and
            // each call makes a new HTTP request.
            authorizedBuilder.AddComponentParameter(9, "LoadPathwaysAsync", new Func<Task<ResponseOfGetPrograms>>(LoadPathwaysAsync));
            authorizedBuilder.CloseComponent();
            authorizedBuilder.CloseElement();
            authorizedBuilder.CloseElement();
            authorizedBuilder.CloseElement();
        }));
        builder.AddAttribute(10, "NotAuthorized", (RenderFragment<AuthenticationState>)(_ => notAuthorizedBuilder =>
        {
            // Shown when AuthorizeView finds the user is not authorized.
            notAuthorizedBuilder.OpenElement(11, "h5");
            notAuthorizedBuilder.AddAttribute(12, "class", "main__text__color");
            notAuthorizedBuilder.AddContent(13, Localizer["Login to see this page"].Value);
            notAuthorizedBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }
}
