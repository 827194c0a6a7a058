/*
 * Renders the company-only hire-now page: a single localized breadcrumb entry above a
 * StudentListing that loads students through GetUserListAsync. The listing supplies a string,
 * which becomes part of the user-listing route, and the JSON reply is deserialized into the
 * response the listing consumes.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Students;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Pages.Company.Students;

[Authorize(Roles = "Company")]
[Layout(typeof(Shared.Layouts.CompanyLayout))]
[Route("/hire-now")]
public class HireNow : ComponentBase
{
    #region Properties

    [Inject]
    public HttpClient HttpClient { get; set; } = default!;

    [Inject]
    public IStringLocalizer<HireNow> Localizer { get; set; } = default!;

    #endregion

    #region Fields

    /// <summary>
    /// Breadcrumb entries, rebuilt by OnInitialized and copied into a new array on each render.
    /// </summary>
    private readonly List<MenuBreadcrumbViewModel> _menuItems = new();

    #endregion

    #region Methods

    protected override void OnInitialized()
    {
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Hire Now"], null));
    }

    /// <summary>
    /// Uses the general user-listing route rather than the contacted-students one; a non-success
    /// status or malformed JSON surfaces to the listing as an exception.
    /// </summary>
    private async Task<ResponseOfGetAllUsers> GetUserListAsync(string encodedJson)
    {
        var requestUri = UserControllerRoutes.GetUserListingRoute(encodedJson);

        return await HttpClient.GetFromJsonAsync<ResponseOfGetAllUsers>(requestUri);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenComponent<MenuBreadcrumb>(2);
        builder.AddComponentParameter(3, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        // A method group has no type of its own, so it is wrapped in an explicit Func before being
        // passed as an object parameter.
        builder.OpenComponent<StudentListing>(4);
        builder.AddComponentParameter(5, "GetUsersCallbackAsync",
            new Func<string, Task<ResponseOfGetAllUsers>>(GetUserListAsync));
        builder.CloseComponent();

        builder.CloseElement();
    }

    #endregion
}
