using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using static BrisaRix.Portal.Client.Constants.RedirectionConstants;
using static BrisaRix.Portal.Shared.Constants.PortalSystemRoleConstants;
using static BrisaRix.Portal.Shared.Constants.ApplicationConstants;
using static BrisaRix.Portal.Shared.Utils.SystemRoleUtils;

namespace BrisaRix.Portal.Client
{
    /// <summary>
    ///     Main route of the application.
    ///     All other rendering contexts are decentant of this one.
    /// </summary>
    public class App : ComponentBase
    {
        #region Properties and Injections

        /// <summary>
        /// Service for getting json files configuration files.
        /// </summary>
        [Inject]
        private IConfigurationSettingsProvider configurationSettings { get; set; } = null!;

        /// <summary>
        /// JavaScript runtime used for opening the login page.
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        /// <summary>
        /// Navigation manager used for redirecting authenticated users.
        /// </summary>
        [Inject]
        private NavigationManager NavManager { get; set; } = null!;

        #endregion Properties and Injections

        #region Methods

        /// <summary>
        /// Renders the router wrapped in the cascading authentication state.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Cascading the authentication state lets every routed view and AuthorizeView below
            // read the current user without injecting the provider.
            builder.OpenComponent<CascadingAuthenticationState>(0);
            // Sequence numbers here and below are unique and increasing across the nested
            // fragments, which lets the renderer diff the tree correctly. Do not reuse or reorder
            // them.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderRouter);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the router with its found and not found content.
        /// </summary>
        private void RenderRouter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(2);
            builder.AddComponentParameter(3, "AppAssembly", typeof(Program).Assembly);
            // Found is a template: each matched route produces a fragment that renders RenderFound
            // for that RouteData.
            builder.AddAttribute(4, "Found", (RenderFragment<RouteData>)(routeData => routeBuilder => RenderFound(routeBuilder, routeData)));
            builder.AddAttribute(11, "NotFound", (RenderFragment)RenderNotFound);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the matched route behind the authorization check.
        /// </summary>
        private void RenderFound(RenderTreeBuilder builder, RouteData routeData)
        {
            builder.OpenComponent<AuthorizeRouteView>(5);
            builder.AddComponentParameter(6, "RouteData", routeData);
            // Pages that declare no layout of their own fall back to IndexLayout.
            builder.AddComponentParameter(7, "DefaultLayout", typeof(IndexLayout));
            // Shown while the authentication state is still resolving, before either the page or
            // NotAuthorized renders.
            builder.AddAttribute(8, "Authorizing", (RenderFragment)(loadingBuilder =>
            {
                loadingBuilder.OpenComponent<LoadingPage>(9);
                loadingBuilder.CloseComponent();
            }));
            // The fragment renders no markup; it only triggers navigation as a side effect while
            // rendering. Any re-render fires the redirect again.
            builder.AddAttribute(10, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => _ => HandleNotAuthorized(context)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Sends authenticated users without access to the home page and
        /// everyone else to the login page.
        /// </summary>
        private void HandleNotAuthorized(AuthenticationState context)
        {
            // Identity is assumed non-null. A signed-in user who lacks access to the page is sent
            // home instead of to login, which avoids a login loop.
            if (context.User.Identity!.IsAuthenticated)
            {
                NavManager.NavigateTo("/home");
                return;
            }
            // window.open with "_self" makes a full browser navigation to the login endpoint,
            // leaving the Blazor router. The task is discarded, so a failure here is not observed.
            _ = JSRuntime.InvokeVoidAsync("open", "/authentication/login", "_self");
        }

        /// <summary>
        /// Renders the message shown for unknown addresses.
        /// </summary>
        private void RenderNotFound(RenderTreeBuilder builder)
        {
            builder.OpenComponent<LayoutView>(12);
            // Unknown addresses render inside StudentLayout, not the default IndexLayout.
            builder.AddComponentParameter(13, "Layout", typeof(StudentLayout));
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(contentBuilder =>
                contentBuilder.AddMarkupContent(15, "<p>Sorry, there's nothing at this address.</p>")));
            builder.CloseComponent();
        }

        #endregion Methods
    }
}
