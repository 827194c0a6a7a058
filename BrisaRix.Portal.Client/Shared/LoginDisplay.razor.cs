/*
 * Renders the top-bar account area. Signed-out visitors see a plain login link. Signed-in users
 * get a profile picture, a culture selector and a dropdown of profile, privacy, feedback and
 * logout links. AuthorizeView chooses between these two fragments, and nested checks on the
 * "Company" role decide whether the greeting appears and which profile route the link uses. The
 * same link list is drawn into two dropdown menus: the avatar opens one on small screens, and an
 * ellipsis button opens the other on medium and wider screens.
 */
using System;
using System.Threading.Tasks;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Client.Shared;

public class LoginDisplay : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute name to every rendered element, including inside raw markup
    /// strings, so that style rules scoped to this attribute match them.
    /// </summary>
    private const string CssScope = "b-vhsx2ofz94";
    private const string ProfileRoute = "/student-profile";
    private const string PrivacyPolicyUrl = "https://www.learning-portal.example/privacy-policy/";

    [Inject]
    private NavigationManager Navigation { get; init; }

    [Inject]
    private IStringLocalizer<LoginDisplay> Localizer { get; set; }

    [Inject]
    private SignOutSessionStateManager SignOutManager { get; init; }

    [Inject]
    private IImageProvider ImageProvider { get; init; }
    
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Supplied by an ancestor and may be null; the null-conditional reads then pass a null image
    /// to GetProfileImageSrc and add no name to the greeting.
    /// </summary>
    [CascadingParameter]
    public ResponseOfGetUser UserResponse { get; set; }

    /// <summary>
    /// Runs from the logout dropdown item. The two localStorage keys are removed first so they do
    /// not carry over to the next sign-in in this browser. SetSignOutState is awaited so the
    /// sign-out state is stored before navigation leaves the component.
    /// </summary>
    private async Task BeginSignOut(MouseEventArgs args)
    {
        await JSRuntime.InvokeVoidAsync("localStorage.removeItem", "ModalPricePlanShown");
        await JSRuntime.InvokeVoidAsync("localStorage.removeItem", "pageReloaded");
        await SignOutManager.SetSignOutState();
        Navigation.NavigateToLogout("/authentication/logout");

    }

    /// <summary>
    /// Both fragments ignore their AuthenticationState argument and return a method group as the
    /// RenderFragment, so RenderAuthorized or RenderLogInLink draws straight into AuthorizeView's
    /// builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "login-display-container");
        builder.AddAttribute(2, CssScope);
        builder.OpenComponent<AuthorizeView>(3);
        builder.AddComponentParameter(4, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderAuthorized));
        builder.AddComponentParameter(5, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => RenderLogInLink));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds a flex row holding the avatar dropdown and the wide-screen toolbar. Sequence numbers
    /// must stay unique within this method because frames are diffed by sequence. RenderMenuLinks
    /// restarts at 0, so both of its calls are wrapped in regions.
    /// </summary>
    private void RenderAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-items-center");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dropdown profile-dropdown");
        builder.AddAttribute(5, CssScope);

        // Small-screen avatar: d-md-none hides it from the md breakpoint up, and data-bs-toggle
        // makes it open the sibling dropdown-menu.
        builder.OpenElement(6, "img");
        builder.AddAttribute(7, "class", "rounded-circle img-profile__top-bar dropdown-toggle d-md-none");
        builder.AddAttribute(8, "src", ImageProvider.GetProfileImageSrc(UserResponse?.ProfileImage));
        builder.AddAttribute(9, "data-bs-toggle", "dropdown");
        builder.AddAttribute(10, "aria-expanded", "false");
        builder.AddAttribute(11, CssScope);
        builder.CloseElement();

        // Wide-screen avatar without a dropdown toggle; on larger screens the ellipsis button
        // opens the menu instead.
        builder.OpenElement(12, "img");
        builder.AddAttribute(13, "class", "rounded-circle img-profile__top-bar d-none d-md-block");
        builder.AddAttribute(14, "src", ImageProvider.GetProfileImageSrc(UserResponse?.ProfileImage));
        builder.AddAttribute(15, "aria-expanded", "false");
        builder.AddAttribute(16, CssScope);
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "dropdown-menu dropdown-menu-end");
        builder.AddAttribute(19, CssScope);
        // The region gives RenderMenuLinks its own sequence-number space, which lets the same
        // method render again at 120 without colliding.
        builder.OpenRegion(20);
        RenderMenuLinks(builder);
        builder.CloseRegion();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "d-none d-md-flex align-items-center");
        builder.AddAttribute(23, CssScope);

        // Only NotAuthorized is set, so the greeting appears for users outside the Company role
        // and Company users see nothing here.
        builder.OpenComponent<AuthorizeView>(24);
        builder.AddComponentParameter(25, "Roles", "Company");
        builder.AddComponentParameter(26, "NotAuthorized", (RenderFragment<AuthenticationState>)(innerContext => RenderGreeting));
        builder.CloseComponent();

        builder.AddMarkupContent(27, $"<div class=\"divider\" {CssScope}></div>");

        builder.OpenComponent<CultureSelector>(28);
        builder.CloseComponent();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "dropdown");
        builder.AddAttribute(31, CssScope);
        // This is raw markup, so the scope attribute is interpolated into the string instead of
        // being added through AddAttribute.
        builder.AddMarkupContent(32, $"<button class=\"dropdown-toggle dropdown-button\" type=\"button\" data-bs-toggle=\"dropdown\" {CssScope}><i class=\"fas fa-ellipsis-v\" {CssScope}></i></button>");

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "dropdown-menu dropdown-menu-end");
        builder.AddAttribute(35, CssScope);
        builder.OpenRegion(36);
        RenderMenuLinks(builder);
        builder.CloseRegion();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Shared link list for both dropdowns. The profile link leads Company users to the company
    /// profile and everyone else to the student profile.
    /// </summary>
    private void RenderMenuLinks(RenderTreeBuilder builder)
    {
        // With Roles set, AuthorizeView renders Authorized for Company users and NotAuthorized for
        // everyone else. Each fragment calls RenderProfileLink with a different route, so exactly
        // one profile link is emitted.
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddComponentParameter(1, "Roles", "Company");
        builder.AddComponentParameter(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(innerContext => linkBuilder => RenderProfileLink(linkBuilder, ProfileRoute)));
        builder.AddComponentParameter(3, "Authorized", (RenderFragment<AuthenticationState>)(innerContext => linkBuilder => RenderProfileLink(linkBuilder, Routing.ClientRouting.CompanyProfileRoute)));
        builder.CloseComponent();

        builder.OpenElement(4, "a");
        builder.AddAttribute(5, "class", "dropdown-item");
        builder.AddAttribute(6, "role", "button");
        builder.AddAttribute(7, "href", PrivacyPolicyUrl);
        builder.AddAttribute(8, "target", "_blank");
        builder.AddAttribute(9, CssScope);
        builder.AddContent(10, (string)Localizer["Privacy Policy"]);
        builder.CloseElement();

        builder.OpenElement(11, "a");
        builder.AddAttribute(12, "class", "dropdown-item");
        builder.AddAttribute(13, "role", "button");
        builder.AddAttribute(14, "href", "/feedback");
        builder.AddAttribute(15, CssScope);
        builder.AddContent(16, (string)Localizer["Feedback"]);
        builder.CloseElement();

        builder.OpenElement(17, "button");
        builder.AddAttribute(18, "class", "dropdown-item");
        builder.AddAttribute(19, "type", "button");
        // Creating the callback with this as receiver makes the component re-render after
        // BeginSignOut completes.
        builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BeginSignOut));
        builder.AddAttribute(21, CssScope);
        builder.AddContent(22, (string)Localizer["Log out"]);
        builder.CloseElement();
    }

    private void RenderProfileLink(RenderTreeBuilder builder, string route)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "class", "dropdown-item");
        builder.AddAttribute(2, "role", "button");
        builder.AddAttribute(3, "href", route);
        builder.AddAttribute(4, CssScope);
        builder.AddContent(5, (string)Localizer["My Profile"]);
        builder.CloseElement();
    }

    /// <summary>
    /// The link always targets ProfileRoute, whatever the role.
    /// </summary>
    private void RenderGreeting(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "big");
        builder.AddAttribute(1, "class", "greeting-message");
        builder.AddAttribute(2, CssScope);
        builder.AddContent(3, (string)Localizer["Hello, "]);
        builder.AddContent(4, " ");
        builder.OpenElement(5, "a");
        builder.AddAttribute(6, "href", ProfileRoute);
        builder.AddAttribute(7, "class", "username");
        builder.AddAttribute(8, CssScope);
        builder.OpenElement(9, "strong");
        builder.AddAttribute(10, CssScope);
        builder.AddContent(11, UserResponse?.FirstNames);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderLogInLink(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "href", "/authentication/login");
        builder.AddAttribute(2, CssScope);
        builder.AddContent(3, "Log in");
        builder.CloseElement();
    }
}
