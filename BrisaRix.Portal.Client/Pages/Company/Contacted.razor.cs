/*
 * Renders the company-only page of contacted students: a one-entry localized breadcrumb above a
 * StudentListing component that gets its data through a callback. The listing hands a string to
 * GetContactedStudentsListAsync, which builds the contacted-students route from it and
 * deserializes the JSON reply. OnInitialized fills the breadcrumb list, and BuildRenderTree copies
 * it on every render.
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
using Radzen;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Pages.Company;

[Authorize(Roles = "Company")]
[Layout(typeof(Shared.Layouts.CompanyLayout))]
[Route("/contacted-students")]
public class Contacted : ComponentBase
{
    #region Properties

    [Inject]
    public HttpClient HttpClient { get; set; } = default!;

    [Inject]
    public IStringLocalizer<Contacted> Localizer { get; set; } = default!;

    #endregion

    #region Fields

    /// <summary>
    /// Breadcrumb entries; the list reference never changes, only its contents, which OnInitialized
    /// rebuilds.
    /// </summary>
    private readonly List<MenuBreadcrumbViewModel> _menuItems = new();

    #endregion

    #region Methods

    protected override void OnInitialized()
    {
        // Clearing first leaves exactly one entry after this method, whatever the list held
        // before.
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Contacted Students"], null));
    }

    /// <summary>
    /// Callback for StudentListing: it passes the listing's encoded JSON string to the route
    /// builder and returns the parsed reply, so an HTTP error status or bad JSON reaches the
    /// listing as an exception.
    /// </summary>
    private async Task<ResponseOfGetAllUsers> GetContactedStudentsListAsync(string encodedJson)
    {
        var requestUri = UserControllerRoutes.GetContactedStudentsListingRoute(encodedJson);

        return await HttpClient.GetFromJsonAsync<ResponseOfGetAllUsers>(requestUri);
    }

    /// <summary>
    /// The sequence numbers are fixed literals that the diffing uses to match frames across
    /// renders, so they must stay unique and unchanged within this method.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenComponent<MenuBreadcrumb>(2);
        // ToArray gives the breadcrumb its own copy, so later changes to the list do not alter the
        // array already passed.
        builder.AddComponentParameter(3, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        builder.OpenComponent<StudentListing>(4);
        builder.AddComponentParameter(5, "GetUsersCallbackAsync",
            new Func<string, Task<ResponseOfGetAllUsers>>(GetContactedStudentsListAsync));
        builder.CloseComponent();

        builder.CloseElement();
    }

    #endregion
}
