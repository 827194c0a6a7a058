/*
 * Renders a static, localized information page about a deliberately vulnerable practice web
 * application for a signed-in student, inside the student layout. OnInitialized replaces the
 * breadcrumb list with one localized entry before the first render. BuildRenderTree then writes
 * the breadcrumb, a logo column and a text column, and ends with a launch button whose URL comes
 * from the configuration settings provider.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student
{
    [Authorize]
    [Layout(typeof(StudentLayout))]
    [Route(ClientRouting.JuiceShop)]
    public class JuiceShop() : ComponentBase
    {
        /// <summary>
        /// The seeded entry never reaches the screen, because OnInitialized clears the list and
        /// refills it before the first BuildRenderTree reads it.
        /// </summary>
        private readonly List<MenuBreadcrumbViewModel> _menuItems = [new("Juice Shop", "/juice-shop")];

        [Inject]
        private IStringLocalizer<JuiceShop> Localizer { get; init; } = null!;
        [Inject]
        private IConfigurationSettingsProvider ConfigurationSettingsProvider { get; init; } = null!;
        protected override void OnInitialized()
        {
            _menuItems.Clear();
            // Injected properties are set before OnInitialized runs, so the entry is built here,
            // where Localizer is available, and not in the field initializer.
            _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Juice Shop"], null));
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            builder.OpenComponent<MenuBreadcrumb>(2);
            // ToArray passes the child a copy, so the child never holds a reference to this page's
            // list.
            builder.AddComponentParameter(3, "MenuItems", _menuItems.ToArray());
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-lg-11 p-0 d-flex juice-shop");
            // AddMarkupContent inserts this HTML as-is. The localized strings below go through
            // AddContent and are written as text, so markup characters in a translation are not
            // parsed.
            builder.AddMarkupContent(6, "<div class=\"col-lg-4 d-flex justify-content-center align-self-center juiceshop-img\"><img src=\"./img/juiceshop-logo.png\" class=\"img-fluid\" alt=\"Juice Shop Logo\"></div>");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-7 juiceshop-info ms-5");

            builder.OpenElement(9, "h3");
            builder.AddAttribute(10, "class", "mb-4");
            builder.AddContent(11, Localizer["What is Juice Shop?"].Value);
            builder.CloseElement();

            builder.OpenElement(12, "p");
            builder.AddContent(13, Localizer["OWASP Juice Shop is probably the most modern and sophisticated insecure web application! It can be used in security trainings, awareness demos, CTF and as a guinea pig for security tools! Juice Shop encompasses vulnerabilities from the entire OWASP Top Ten along with many other security flaws found in real-world applications!"].Value);
            builder.CloseElement();

            builder.OpenElement(14, "p");
            builder.AddContent(15, Localizer["Check out the link below for more information and documentation on the project"].Value);
            builder.AddContent(16, " ");
            builder.AddMarkupContent(17, "<a href=\"https://owasp-juice.shop\" target=\"_blank\">https://owasp-juice.shop</a>");
            builder.CloseElement();

            builder.OpenElement(18, "h3");
            builder.AddAttribute(19, "class", "my-4");
            builder.AddContent(20, Localizer["Test your hacker skills"].Value);
            builder.CloseElement();

            builder.OpenElement(21, "p");
            builder.AddContent(22, Localizer["With OWASP Juice Shop, you learn how to identify and exploit common web application vulnerabilities."].Value);
            builder.CloseElement();

            builder.OpenElement(23, "a");
            // The launch target comes from configuration, not a literal. target _blank opens it in
            // a new tab and leaves the portal page in place.
            builder.AddAttribute(24, "href", ConfigurationSettingsProvider.JuiceShop);
            builder.AddAttribute(25, "class", "btn galrizo-btn-red mt-3");
            builder.AddAttribute(26, "target", "_blank");
            builder.AddMarkupContent(27, "<i class=\"fa-solid fa-up-right-from-square\"></i> ");
            builder.AddContent(28, Localizer["Launch Juice Shop"].Value);
            builder.CloseElement();

            // Closes the text column, then the flex wrapper, then the outer row. The number of
            // closes must match the elements opened above, or the render tree is unbalanced.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
