/*
 * Renders the collapsible sidebar menu shown to anonymous visitors. On initialization it asks
 * StudentNavMenu for the anonymous item list, passing the injected localizer and settings
 * provider, and stores the result in a static list. Each render then draws a toggle button and one
 * NavMenuItem per entry. The toggle button flips _collapseNavMenu, which drives both the sidebar's
 * CSS class and the IsCollapsed parameter of every item. Because the click handler is an
 * EventCallback bound to this component, the component re-renders after each click.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.NavMenuResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using NavMenuItemComponent = BrisaRix.Portal.Client.Components.NavMenu.NavMenuItem;

namespace BrisaRix.Portal.Client.Shared;

public class AnonymousNavMenu : ComponentBase
{
    private const string             ScopeId                 = "b-ptorc543qf";
    /// <summary>
    /// Starts false, so the menu first renders expanded, with the cross icon on the toggle button.
    /// </summary>
    private bool                     _collapseNavMenu;
    private string                   _subscriptionButtonText = string.Empty;
    /// <summary>
    /// Static, so all instances and any outside reader share one list; each instance's
    /// initialization replaces it with a newly built list.
    /// </summary>
    public static List<MenuItems>    NavMenuItems            = new List<MenuItems>();
    [Inject] private IConfigurationSettingsProvider? SettingsProvider { get; set; }

    [Inject] private IStringLocalizer<NavMenu>? Localizer { get; set; }
    
    /// <summary>
    /// Null while expanded, so concatenation gives the sidebar the class "sidebar primary__grey
    /// h-100 " with a trailing space; when collapsed, the class ends in "navbar-collapse".
    /// </summary>
    private string? VisibilityClass
    {
        get
        {
            return !_collapseNavMenu ? null : "navbar-collapse";
        }
    }
    
    protected override void OnInitialized()
    {
        NavMenuItems = _anonymousNavMenuItems();
    }
    
    public void ToggleNavMenu()
    {
        _collapseNavMenu = !_collapseNavMenu;
    }
    
    public List<MenuItems> _anonymousNavMenuItems()
    {
        return StudentNavMenu.AnonymousNavMenuItems(Localizer, SettingsProvider);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sidebar primary__grey h-100 " + VisibilityClass);
        builder.AddAttribute(2, ScopeId);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "top-row navbar navbar-dark");
        builder.AddAttribute(5, ScopeId);

        // Toggle button: bars when collapsed, a cross when expanded
        if (_collapseNavMenu)
        {
            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "class", "navbar-toggler");
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.AddAttribute(9, ScopeId);
            builder.AddMarkupContent(10, $"<i class=\"fas fa-bars main__text__color\" {ScopeId}></i>");
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "class", "navbar-toggler");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.AddAttribute(14, ScopeId);
            builder.AddMarkupContent(15, $"<i class=\"fas fa-times main__text__color\" {ScopeId}></i>");
            builder.CloseElement();
        }

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "sidebar-scroll mt-1");
        builder.AddAttribute(18, ScopeId);
        builder.OpenElement(19, "ul");
        builder.AddAttribute(20, "class", "nav flex-column accordion");
        builder.AddAttribute(21, "id", "navMenu");
        builder.AddAttribute(22, ScopeId);

        foreach (var menuItem in NavMenuItems)
        {
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "menu-item");
            builder.AddAttribute(25, ScopeId);
            // Writes the rendered div's reference onto the shared menu item, replacing it on every
            // render.
            builder.AddElementReferenceCapture(26, reference => menuItem.ElementReference = reference);
            builder.OpenComponent<NavMenuItemComponent>(27);
            // Every item receives the current collapse state, so a toggle re-renders all items
            // with the new value.
            builder.AddComponentParameter(28, "IsCollapsed", _collapseNavMenu);
            builder.AddComponentParameter(29, "Title", menuItem.Title);
            builder.AddComponentParameter(30, "Anchors", menuItem.Anchors);
            builder.AddComponentParameter(31, "IconClasses", menuItem.IconClasses);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.AddMarkupContent(32, "\n            ");
        // An empty footer block emitted as raw markup, with the scope attribute written into the
        // string by hand.
        builder.AddMarkupContent(33, $"<div class=\"sidenav-footer\" {ScopeId}><div class=\"small\" {ScopeId}></div></div>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
