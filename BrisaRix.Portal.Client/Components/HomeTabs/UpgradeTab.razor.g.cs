#pragma warning disable 1591

namespace BrisaRix.Portal.Client.Components.HomeTabs
{
    #line hidden
    using System.Linq;
    using Microsoft.AspNetCore.Components;
#nullable restore
#line 1 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using System.Net.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using System.Net.Http.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.Components.Routing;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.Components.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using static Microsoft.AspNetCore.Components.Web.RenderMode;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.Components.Web.Virtualization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.JSInterop;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client;

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Shared;

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Services;

#line default
#line hidden
#nullable disable
#nullable restore
#line 13 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Interfaces;

#line default
#line hidden
#nullable disable
#nullable restore
#line 14 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 15 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using System.Security.Claims;

#line default
#line hidden
#nullable disable
#nullable restore
#line 16 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 17 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.Components.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 18 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.SignalR.Client;

#line default
#line hidden
#nullable disable
#nullable restore
#line 19 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Shared.Enums;

#line default
#line hidden
#nullable disable
#nullable restore
#line 20 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Shared.Constants;

#line default
#line hidden
#nullable disable
#nullable restore
#line 21 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Newtonsoft.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 22 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 23 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 24 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 25 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 26 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 27 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 28 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Radzen.Blazor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 29 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 30 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 31 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using System.Timers;

#line default
#line hidden
#nullable disable
#nullable restore
#line 32 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 33 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Components.StandardBenefits;

#line default
#line hidden
#nullable disable
#nullable restore
#line 34 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Components.SupportSection;

#line default
#line hidden
#nullable disable
#nullable restore
#line 35 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Components.Pricing;

#line default
#line hidden
#nullable disable
#nullable restore
#line 36 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Components.AI;

#line default
#line hidden
#nullable disable
#nullable restore
#line 37 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Components.Chat;

#line default
#line hidden
#nullable disable
#nullable restore
#line 38 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 39 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 40 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 41 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Components.HomeTabs;

#line default
#line hidden
#nullable disable
#nullable restore
#line 42 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using BrisaRix.Portal.Client.Components.PathwaySection;

#line default
#line hidden
#nullable disable
#nullable restore
#line 43 "BrisaRix.Portal.Client.MultiLang\_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
    using Microsoft.Extensions.Localization;
    public partial class UpgradeTab : Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "upgrade-tab-content");
            __builder.AddAttribute(2, "b-pzrc2fcpek");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "col-lg-12 col-md-12 col-sm-12 d-flex flex-column align-items-center");
            __builder.AddAttribute(5, "b-pzrc2fcpek");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "row flex-column");
            __builder.AddAttribute(8, "b-pzrc2fcpek");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "container portal-container");
            __builder.AddAttribute(11, "b-pzrc2fcpek");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "row");
            __builder.AddAttribute(14, "b-pzrc2fcpek");
            __builder.OpenElement(15, "p");
            __builder.AddAttribute(16, "class", "upgrade-tab-title");
            __builder.AddAttribute(17, "b-pzrc2fcpek");
            __builder.AddContent(18, (Localizer)["One monthly subscription away from getting your dream job"]);
            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\n                    ");
            __builder.OpenElement(20, "p");
            __builder.AddAttribute(21, "class", "upgrade-tab-description-text");
            __builder.AddAttribute(22, "b-pzrc2fcpek");
            __builder.AddContent(23, (Localizer)["See all the benefits of upgrading your plan"]);
            __builder.CloseElement();
            __builder.AddMarkupContent(24, "\n                    ");
            __builder.OpenElement(25, "div");
            __builder.AddAttribute(26, "class", "d-flex justify-content-center");
            __builder.AddAttribute(27, "b-pzrc2fcpek");
            __builder.OpenElement(28, "button");
            __builder.AddAttribute(29, "class", "btn btn-link upgrade-button");
            __builder.AddAttribute(30, "onclick", "document.getElementById('pricing_section').scrollIntoView({behavior:'smooth'})");
            __builder.AddAttribute(31, "b-pzrc2fcpek");
            __builder.AddContent(32, UserAuthHelper.HasValidRole(UserRoles.Elite) ? $"{Localizer["Upgrade to Premium"]}" : $"{Localizer["Upgrade Now"]}");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(33, "\n    ");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(34);
            __builder.AddAttribute(35, "Roles", "Premium");
            __builder.AddAttribute(36, "ChildContent", new Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>((context) => (__builder2) => {
                __builder2.OpenElement(37, "div");
                __builder2.AddAttribute(38, "class", "row flex-column");
                __builder2.AddAttribute(39, "b-pzrc2fcpek");
                __builder2.OpenElement(40, "div");
                __builder2.AddAttribute(41, "class", "container portal-container");
                __builder2.AddAttribute(42, "b-pzrc2fcpek");
                __builder2.OpenElement(43, "div");
                __builder2.AddAttribute(44, "class", "row align-self-center pt-5");
                __builder2.AddAttribute(45, "b-pzrc2fcpek");
                __builder2.OpenElement(46, "div");
                __builder2.AddAttribute(47, "class", "extra-components");
                __builder2.AddAttribute(48, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.StandardBenefits.StandardBenefits>(49);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(50, "\n                    ");
                __builder2.OpenElement(51, "div");
                __builder2.AddAttribute(52, "class", "extra-components");
                __builder2.AddAttribute(53, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.SupportSection.SupportSection>(54);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(55, "\n        ");
                __builder2.OpenElement(56, "div");
                __builder2.AddAttribute(57, "class", "background-image background-image-blue");
                __builder2.AddAttribute(58, "b-pzrc2fcpek");
                __builder2.OpenElement(59, "div");
                __builder2.AddAttribute(60, "class", "row flex-column");
                __builder2.AddAttribute(61, "b-pzrc2fcpek");
                __builder2.OpenElement(62, "div");
                __builder2.AddAttribute(63, "class", "container portal-container");
                __builder2.AddAttribute(64, "b-pzrc2fcpek");
                __builder2.OpenElement(65, "div");
                __builder2.AddAttribute(66, "class", "row pt-5");
                __builder2.AddAttribute(67, "b-pzrc2fcpek");
                __builder2.OpenElement(68, "div");
                __builder2.AddAttribute(69, "class", "extra-components align-self-center");
                __builder2.AddAttribute(70, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.AI.AIFunctionSection>(71);
                __builder2.AddAttribute(72, "Title", (string)Localizer["AI Job Search"]);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(73, "\n                        ");
                __builder2.OpenElement(74, "div");
                __builder2.AddAttribute(75, "id", "pricing_section");
                __builder2.AddAttribute(76, "class", "extra-components align-self-center");
                __builder2.AddAttribute(77, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Pricing.PricingCards>(78);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(79, "\n    ");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(80);
            __builder.AddAttribute(81, "Roles", "Company, Premium, Elite, Pro");
            __builder.AddAttribute(82, "NotAuthorized", new Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>((context) => (__builder2) => {
                __builder2.OpenElement(83, "div");
                __builder2.AddAttribute(84, "class", "background-image background-image-red");
                __builder2.AddAttribute(85, "b-pzrc2fcpek");
                __builder2.OpenElement(86, "div");
                __builder2.AddAttribute(87, "class", "row flex-column");
                __builder2.AddAttribute(88, "b-pzrc2fcpek");
                __builder2.OpenElement(89, "div");
                __builder2.AddAttribute(90, "class", "container portal-container");
                __builder2.AddAttribute(91, "b-pzrc2fcpek");
                __builder2.OpenElement(92, "div");
                __builder2.AddAttribute(93, "class", "row align-self-center pt-5");
                __builder2.AddAttribute(94, "b-pzrc2fcpek");
                __builder2.OpenElement(95, "div");
                __builder2.AddAttribute(96, "class", "extra-components");
                __builder2.AddAttribute(97, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.StandardBenefits.StandardBenefits>(98);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(99, "\n                            ");
                __builder2.OpenElement(100, "div");
                __builder2.AddAttribute(101, "class", "extra-components");
                __builder2.AddAttribute(102, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.PathwaySection.PathwaySection>(103);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(104, "\n            ");
                __builder2.OpenElement(105, "div");
                __builder2.AddAttribute(106, "class", "background-image background-image-blue");
                __builder2.AddAttribute(107, "b-pzrc2fcpek");
                __builder2.OpenElement(108, "div");
                __builder2.AddAttribute(109, "class", "row flex-column");
                __builder2.AddAttribute(110, "b-pzrc2fcpek");
                __builder2.OpenElement(111, "div");
                __builder2.AddAttribute(112, "class", "container portal-container");
                __builder2.AddAttribute(113, "b-pzrc2fcpek");
                __builder2.OpenElement(114, "div");
                __builder2.AddAttribute(115, "class", "row pt-5");
                __builder2.AddAttribute(116, "b-pzrc2fcpek");
                __builder2.OpenElement(117, "div");
                __builder2.AddAttribute(118, "class", "extra-components");
                __builder2.AddAttribute(119, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.AI.AIFunctionSection>(120);
                __builder2.AddAttribute(121, "Title", (string)Localizer["AI Job Search"]);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(122, "\n                            ");
                __builder2.OpenElement(123, "div");
                __builder2.AddAttribute(124, "class", "extra-components");
                __builder2.AddAttribute(125, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.SupportSection.SupportSection>(126);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(127, "\n            ");
                __builder2.OpenElement(128, "div");
                __builder2.AddAttribute(129, "class", "row flex-column");
                __builder2.AddAttribute(130, "b-pzrc2fcpek");
                __builder2.OpenElement(131, "div");
                __builder2.AddAttribute(132, "class", "container portal-container");
                __builder2.AddAttribute(133, "b-pzrc2fcpek");
                __builder2.OpenElement(134, "div");
                __builder2.AddAttribute(135, "class", "row pt-5");
                __builder2.AddAttribute(136, "b-pzrc2fcpek");
                __builder2.OpenElement(137, "div");
                __builder2.AddAttribute(138, "id", "pricing_section");
                __builder2.AddAttribute(139, "class", "extra-components");
                __builder2.AddAttribute(140, "b-pzrc2fcpek");
                __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Pricing.PricingCards>(141);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IStringLocalizer<UpgradeTab> Localizer { get; set; }
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private BrisaRix.Portal.Client.Interfaces.IUserAuthHelper UserAuthHelper { get; init; }
    }
}
#pragma warning restore 1591
