/*
 * Renders one navigation menu entry in one of three shapes: an icon-only item per anchor when
 * collapsed, a single NavLink built from the first anchor, or a Bootstrap collapse with a header
 * button and one NavLink per anchor. BuildRenderTree picks the shape, and AddNavIcon supplies the
 * icon image to all three. An anchor whose EventName matches SignOutEventName gets a click handler
 * that runs BeginSignOut instead of a link.
 */
using BrisaRix.Portal.Client.Shared.NavMenuResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Client.Components.NavMenu
{
    public class NavMenuItem : ComponentBase
    {
        private const string CssScope = "b-7rrrosx2wn";
        /// <summary>
        /// Anchors whose EventName equals this value act as sign-out actions rather than plain
        /// links.
        /// </summary>
        private const string SignOutEventName = "BeginSignOut";

        #region Inject
        [Inject]
        private NavigationManager Navigation { get; init; } = default!;

        [Inject]
        private SignOutSessionStateManager SignOutManager { get; init; } = default!;
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = default!;
        #endregion

        [Parameter]
        public string Title { get; set; } = string.Empty;
        [Parameter]
        public List<Anchor> Anchors { get; set; } = default!;
        [Parameter]
        public List<String> IconClasses { get; set; } = default!;
        [Parameter]
        public bool IsCollapsed { get; set; }

        [Parameter]
        public bool IsSpecialItem { get; set; }


        /// <summary>
        /// Clears the pageReloaded key from localStorage, then records the sign-out state, then
        /// navigates. The state must be set before navigating, because the WebAssembly
        /// authentication logout route checks it to accept the sign-out.
        /// </summary>
        public async Task BeginSignOut()
        {
            await JSRuntime.InvokeVoidAsync("localStorage.removeItem", "pageReloaded");
            await SignOutManager.SetSignOutState();
            Navigation.NavigateTo("/authentication/logout");
        }

        /// <summary>
        /// IsCollapsed is tested first, so a collapsed special item still renders as icons.
        /// IconClasses is read only when both flags are false, and exactly two entries select the
        /// dropdown. The single-link and dropdown shapes both need at least one anchor.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsCollapsed)
            {
                BuildCollapsedItems(builder);
            }
            else if (IsSpecialItem)
            {
                BuildSingleLink(builder, "nav-item special-feature");
            }
            else if (IconClasses.Count != 2)
            {
                BuildSingleLink(builder, "nav-item ");
            }
            else
            {
                BuildDropdown(builder);
            }
        }

        /// <summary>
        /// Uses only Anchors[0]. The skipped sequence 9 and AddNavIcon's 100–104 range keep the
        /// icon's numbers apart from this method's own numbers.
        /// </summary>
        private void BuildSingleLink(RenderTreeBuilder builder, string itemClass)
        {
            var anchor = Anchors[0];

            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", itemClass);
            builder.AddAttribute(2, CssScope);
            builder.OpenComponent<NavLink>(3);
            builder.AddComponentParameter(4, "class", "nav-link");
            builder.AddComponentParameter(5, "target", anchor.Target);
            builder.AddComponentParameter(6, "href", anchor.Link);
            // Match All marks the link active only when the whole URL matches href, not just a
            // prefix.
            builder.AddComponentParameter(7, "Match", NavLinkMatch.All);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
            {
                AddNavIcon(content, anchor.PngPath, Title);
                content.AddContent(10, " ");
                content.AddContent(11, Title);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Title is used as-is inside ids and the #collapse selector. Example: Title "Labs" yields
        /// headingLabs and collapseLabs, which must match between the button and the panel, so
        /// Title has to be valid in an id.
        /// </summary>
        private void BuildDropdown(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", "nav-item");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "nav-header");
            builder.AddAttribute(5, "id", "heading" + Title);
            builder.AddAttribute(6, CssScope);
            builder.OpenElement(7, "h2");
            builder.AddAttribute(8, "class", "mb-0");
            builder.AddAttribute(9, CssScope);
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "class", "btn btn-link text-start");
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "data-bs-toggle", "collapse");
            builder.AddAttribute(14, "data-bs-target", "#collapse" + Title);
            builder.AddAttribute(15, "aria-expanded", "true");
            builder.AddAttribute(16, "aria-controls", "collapse" + Title);
            builder.AddAttribute(17, CssScope);
            AddNavIcon(builder, Anchors[0].PngPath, Title);
            builder.AddContent(18, " ");
            builder.AddContent(19, Title);
            builder.AddContent(20, " ");
            builder.OpenElement(21, "i");
            // The second icon class is the header's right-floated indicator.
            builder.AddAttribute(22, "class", IconClasses[1] + " float-end mt-2");
            builder.AddAttribute(23, CssScope);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(24, "\n            ");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "id", "collapse" + Title);
            builder.AddAttribute(27, "class", "collapse ms-4");
            builder.AddAttribute(28, "aria-labelledby", "heading" + Title);
            // data-bs-parent groups this panel with the other panels under #navMenu, so opening
            // one closes the rest.
            builder.AddAttribute(29, "data-bs-parent", "#navMenu");
            builder.AddAttribute(30, CssScope);

            foreach (var anchor in Anchors)
            {
                builder.OpenComponent<NavLink>(31);
                builder.AddComponentParameter(32, "class", "nav-link");
                builder.AddComponentParameter(33, "target", anchor.Target);
                // Sign-out entries get only the click handler. Other entries get href and
                // referrerpolicy instead.
                if (anchor.EventName == SignOutEventName)
                {
                    builder.AddComponentParameter(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BeginSignOut));
                }
                else
                {
                    builder.AddComponentParameter(35, "href", anchor.Link);
                    builder.AddComponentParameter(36, "referrerpolicy", anchor.ReferrerPolicy);
                }
                builder.AddAttribute(37, "ChildContent", (RenderFragment)(content => content.AddContent(38, anchor.Text)));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one icon-only list item per anchor. Anchor.Text appears only as the title tooltip
        /// and the image alt text.
        /// </summary>
        private void BuildCollapsedItems(RenderTreeBuilder builder)
        {
            foreach (var anchor in Anchors)
            {
                var isSignOut = anchor.EventName == SignOutEventName;

                builder.OpenElement(0, "li");
                builder.AddAttribute(1, "class", "nav-item");
                builder.AddAttribute(2, CssScope);
                builder.OpenComponent<NavLink>(3);
                builder.AddComponentParameter(4, "class", "nav-link");
                builder.AddComponentParameter(5, "title", anchor.Text);
                builder.AddComponentParameter(6, "target", anchor.Target);
                // A null href keeps the sign-out entry from navigating on its own, leaving
                // BeginSignOut to handle it.
                builder.AddComponentParameter(7, "href", isSignOut ? null : anchor.Link);
                builder.AddComponentParameter(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, isSignOut ? new Func<Task>(BeginSignOut) : null));
                builder.AddComponentParameter(9, "referrerpolicy", anchor.ReferrerPolicy);
                builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
                    AddNavIcon(content, anchor.SpecialPngPath ?? anchor.PngPath, anchor.Text)));
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Uses a fixed 100–104 sequence range so it can be called from different builders without
        /// clashing with their numbers.
        /// </summary>
        private static void AddNavIcon(RenderTreeBuilder builder, string? source, string? alternativeText)
        {
            builder.OpenElement(100, "img");
            builder.AddAttribute(101, "src", source);
            builder.AddAttribute(102, "alt", alternativeText);
            builder.AddAttribute(103, "class", "nav-icon");
            builder.AddAttribute(104, CssScope);
            builder.CloseElement();
        }
    }
}
