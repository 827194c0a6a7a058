/*
 * Renders the collapsible sidebar: a toggle button, the logo while expanded, and one NavMenuItem
 * per entry in the menu list. On initialization the list is filled with the student menu and then
 * replaced with the company menu when the user's roles contain "Company". The list is a static
 * field, so all instances and any other reader share whichever list was assigned last.
 * ToggleNavMenu flips _collapseNavMenu, notifies the parent through OnSidebarStateChanged and
 * re-renders. That flag drives the sidebar classes, which button and logo appear, and the
 * IsCollapsed value passed to each item.
 */
using BrisaRix.Portal.Client.Components.NavMenu;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Client.Shared.NavMenuResources;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BrisaRix.Portal.Client.Shared;

public class NavMenu : ComponentBase
{
    private const string CssScope = "b-wbuxgltj9s";

    public static List<MenuItems> NavMenuItems = new List<MenuItems>();

    [CascadingParameter]
    public ResponseOfGetUser UserResponse { get; set; }

    [Parameter]
    public EventCallback OnSidebarStateChanged { get; set; }

    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; set; }

    [Inject]
    private IStringLocalizer<NavMenu> Localizer { get; set; }

    [Inject]
    private IUserAuthHelper UserAuthHelper { get; set; }

    [Inject]
    private NavigationManager Navigation { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }


    /// <summary>
    /// False by default, so the sidebar first renders expanded.
    /// </summary>
    public bool _collapseNavMenu;

    private string _subscriptionButtonText = string.Empty;

    private bool IsSidebarExpanded => !_collapseNavMenu;
    
    /// <summary>
    /// Null when expanded; string interpolation turns null into an empty string, so no class is
    /// added.
    /// </summary>
    private string VisibilityClass => _collapseNavMenu ? "navbar-collapse" : null;

    protected override async Task OnInitializedAsync()
    {
        if (UserAuthHelper.GetUserSubscriptionName() == "Bronze" || !UserAuthHelper.HasValidRoleOrSubscription(UserResponse))
        {
            _subscriptionButtonText = Localizer["Upgrade Now!"];
        }
        // The student list is awaited first, so a render can happen with it before the company
        // list replaces it. StateHasChanged then requests a render with the company items.
        NavMenuItems = await _studentNavMenuItemsAsync();

        if (UserResponse != null && UserResponse.Roles.Contains("Company"))
        {
            NavMenuItems = _companyNavMenuItems();
            StateHasChanged();
        }
    }

    /// <summary>
    /// The flag is flipped before the callback runs so the parent sees the new state; the
    /// non-generic callback carries no value. StateHasChanged re-renders the sidebar with the new
    /// classes and toggle button.
    /// </summary>
    public async Task ToggleNavMenu()
    {
        _collapseNavMenu = !_collapseNavMenu;
        await OnSidebarStateChanged.InvokeAsync(null);

        StateHasChanged();
    }

    public async Task<List<MenuItems>> _studentNavMenuItemsAsync()
    {
        return await StudentNavMenu.StudentsNavMenuItemsAsync(Localizer, SettingsProvider, AuthenticationStateProvider);
    }

    public List<MenuItems> _companyNavMenuItems()
    {
        return CompanyNavMenu.CompanyNavMenuItems(Localizer);
    }

    private string GetSubscriptionLabel()
    {
        var subscriptionName = UserAuthHelper.GetUserSubscriptionName();
        return subscriptionName switch
        {
            "Bronze" => Localizer["Standard"],
            "Silver" => Localizer["Premium"],
            _ => subscriptionName
        };
    }

    private void NavigateToPricing()
    {
        Navigation.NavigateTo(ClientRouting.HomeWithUpgradeTabRoute);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Example: when collapsed the class is "sidebar h-100 navbar-collapse ", and when expanded
        // it is "sidebar h-100  expanded".
        builder.AddAttribute(1, "class", $"sidebar h-100 {VisibilityClass} {(IsSidebarExpanded ? "expanded" : "")}");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "top-row navbar navbar-dark");
        builder.AddAttribute(5, CssScope);

        // The two conditions are complementary, so exactly one toggle button renders. The separate
        // sequence ranges (6–10 and 11–24) let the diff treat the collapsed and expanded content
        // as different frames.
        if (_collapseNavMenu)
        {
            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "class", "navbar-toggler-collapse");
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.AddAttribute(9, CssScope);
            builder.AddMarkupContent(10, "<svg xmlns=\"http://www.w3.org/2000/svg\" height=\"24px\" viewBox=\"0 -960 960 960\" width=\"24px\" fill=\"#e8eaed\" b-wbuxgltj9s><path d=\"M120-240v-80h720v80H120Zm0-200v-80h720v80H120Zm0-200v-80h720v80H120Z\" b-wbuxgltj9s></path></svg>");
            builder.CloseElement();
        }

        if (!_collapseNavMenu)
        {
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "class", "navbar-toggler-expand");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.AddAttribute(14, CssScope);
            builder.AddMarkupContent(15, "<svg xmlns=\"http://www.w3.org/2000/svg\" height=\"24px\" viewBox=\"0 -960 960 960\" width=\"24px\" fill=\"#e8eaed\" b-wbuxgltj9s><path d=\"M120-240v-80h520v80H120Zm664-40L584-480l200-200 56 56-144 144 144 144-56 56ZM120-440v-80h400v80H120Zm0-200v-80h520v80H120Z\" b-wbuxgltj9s></path></svg>");
            builder.CloseElement();

            builder.OpenElement(16, "a");
            builder.AddAttribute(17, "href", "/home");
            builder.AddAttribute(18, "class", "cw-logo");
            builder.AddAttribute(19, CssScope);
            builder.OpenElement(20, "img");
            builder.AddAttribute(21, "src", "./img/logo-minified.png");
            builder.AddAttribute(22, "href", "/home");
            builder.AddAttribute(23, "class", "cw-logo");
            builder.AddAttribute(24, CssScope);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "sidebar-scroll mt-1");
        builder.AddAttribute(27, CssScope);

        builder.OpenElement(28, "ul");
        builder.AddAttribute(29, "class", "nav flex-column accordion");
        builder.AddAttribute(30, "id", "navMenu");
        builder.AddAttribute(31, CssScope);

        // Every iteration reuses sequences 32–41, so items are matched by position when the list
        // changes. The capture stores each wrapper div's reference on its menu item once the
        // element has rendered.
        foreach (var navMenuItem in NavMenuItems)
        {
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "menu-item nav-menu-item");
            builder.AddAttribute(34, CssScope);
            builder.AddElementReferenceCapture(35, reference => navMenuItem.ElementReference = reference);
            builder.OpenComponent<NavMenuItem>(36);
            builder.AddComponentParameter(37, "IsCollapsed", _collapseNavMenu);
            builder.AddComponentParameter(38, "Title", navMenuItem.Title);
            builder.AddComponentParameter(39, "Anchors", navMenuItem.Anchors);
            builder.AddComponentParameter(40, "IconClasses", navMenuItem.IconClasses);
            builder.AddComponentParameter(41, "IsSpecialItem", navMenuItem.IsSpecialFeature);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
