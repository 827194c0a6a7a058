/*
 * Renders the detail page for a single badge behind an authorization check. OnInitialized fills a
 * three-level breadcrumb from localized labels and the route's badge name. BuildRenderTree wraps
 * the output in AuthorizeView and picks RenderAuthorized or RenderNotAuthorized. The authorized
 * branch shows the breadcrumb above an empty content column.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
namespace BrisaRix.Portal.Client.Pages.Student.Badges;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/badges/{badgeId}/{badgeName}")]
public class BadgeInfo : ComponentBase
{
    [Inject]
    private IStringLocalizer<BadgeInfo> Localizer { get; set; } = default!;
    [Inject]
    private HttpClient HttpClient { get; init; } = default!;

    [Parameter]
    public string? BadgeId { get; set; }

    [Parameter]
    public string? BadgeName { get; set; }

    [Obsolete]
    private CoursesFiltersClient _coursesFiltersClient = null!;
    
    private CourseListing? _courseListing;
    private readonly List<MenuBreadcrumbViewModel> _menuItems = new();
    private ResponseOfGetExternalCourses _responseOfExternalCourses = ResponseOfGetExternalCourses.Empty;

    protected override void OnInitialized()
    {
        // OnInitialized runs once per component instance, so the breadcrumb reflects the BadgeName
        // present at first initialization; clearing first keeps the list at exactly three entries.
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Learn"], null));
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Badges"], "/badges"));
        // Falls back to the localized "Badge" label when the route supplies no name.
        _menuItems.Add(new MenuBreadcrumbViewModel(BadgeName ?? Localizer["Badge"], null));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        // Both fragments ignore the AuthenticationState argument and return the instance render
        // method as the fragment; sequence numbers 0–2 here, 10–14 and 20–22 below give each
        // method its own fixed range for Blazor's diffing.
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(_ => RenderAuthorized));
        builder.AddAttribute(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(_ => RenderNotAuthorized));
        builder.CloseComponent();
    }

    private void RenderAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row");

        builder.OpenComponent<MenuBreadcrumb>(12);
        // ToArray hands the child component a fresh array built from the breadcrumb list.
        builder.AddComponentParameter(13, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        builder.AddMarkupContent(14, "<div class=\"col-lg-8\"><div class=\"row\"></div></div>");

        builder.CloseElement();
    }

    private void RenderNotAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(20, "h5");
        builder.AddAttribute(21, "class", "main__text__color");
        builder.AddContent(22, Localizer["Login to see this page"].Value);
        builder.CloseElement();
    }
}
