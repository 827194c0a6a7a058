/*
 * Renders one level of a collapsible tree as a list with one item per node, and renders another
 * Mitre under the selected node when that node has children. Each level keeps its own Index and
 * IsOpened, so at most one node per level is open. A click runs ToggleAsync, which reports the
 * node's info and link through OnNodeSelected and then updates the selection; the re-render shows
 * the hover icon and white text for the selected item. Nested levels never receive First.
 */
using BrisaRix.Portal.Client.ViewModels.MitreAttack;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Client.Components.MitreAttack
{
    public class Mitre : ComponentBase
    {
        /// <summary>
        /// Bare attribute added to each element rendered here so styles scoped to this component
        /// match.
        /// </summary>
        private const string CssScope = "b-jwpbt0tyjo";

        public bool IsOpened;

        private int Index;
        /// <summary>
        /// Tree connector images; the keys ending in -H are the variants shown for the selected
        /// node.
        /// </summary>
        public Dictionary<string, string> IconImages = new()
        {
            { "Top", "./img/tree-top-default.svg" },
            { "Middle", "./img/tree-middle-default.svg" },
            { "Bottom", "./img/tree-bottom-default.svg" },
            { "Top-H", "./img/tree-top-hover.svg" },
            { "Middle-H", "./img/tree-middle-hover.svg" },
            { "Bottom-H", "./img/tree-bottom-hover.svg" }
        };

        [Parameter]
        [EditorRequired]
        public MitreAttackNodesViewModel MitreAttackNodesViewModel { get; set; } = default!;
        [Parameter]
        public EventCallback<(string info, string link)> OnNodeSelected { get; set; }
        [Parameter]
        public bool First { get; set; }

        /// <summary>
        /// A different node always opens. Clicking the current node flips it. Example: with node 2
        /// open, clicking 2 closes it, and clicking 4 then sets Index to 4 and opens it. Because
        /// Index starts at 0 and IsOpened starts false, the first click on node 0 opens it through
        /// the flip branch.
        /// </summary>
        private async Task ToggleAsync(int index, string info, string link)
        {
            await OnNodeSelected.InvokeAsync((info, link));
            
            if (index != Index)
            {
                IsOpened = true;
            }
            else
            {
                IsOpened = !IsOpened;
            }

            Index = index;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var nodes = MitreAttackNodesViewModel.Nodes;

            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class");
            builder.AddAttribute(2, CssScope);

            foreach (var node in nodes)
            {
                // IndexOf returns the index of the first entry equal to node.
                var position = nodes.IndexOf(node);
                var hasChildren = node.Nodes.Count > 0;
                var isSelected = position == Index && IsOpened;
                string icon;
                string hoverIcon;

                // Example with First set and three nodes: Top, Middle, Bottom. Without First, the
                // last node shows Bottom only if it has no children; otherwise it shows Middle. A
                // lone first node gets Top, because this branch is tested first.
                if (position == 0 && First)
                {
                    icon = IconImages["Top"];
                    hoverIcon = IconImages["Top-H"];
                }
                else if (position == nodes.Count - 1)
                {
                    var useBottom = !hasChildren || First;
                    icon = IconImages[useBottom ? "Bottom" : "Middle"];
                    hoverIcon = IconImages[useBottom ? "Bottom-H" : "Middle-H"];
                }
                else
                {
                    icon = IconImages["Middle"];
                    hoverIcon = IconImages["Middle-H"];
                }

                builder.OpenElement(3, "li");
                builder.AddAttribute(4, "class", "list-unstyled nav-item dropdown");
                builder.AddAttribute(5, CssScope);

                builder.OpenElement(6, "a");
                builder.AddAttribute(7, "class", "nav-link");
                // The index is looked up again at click time from the current list, not captured
                // from position.
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ToggleAsync(MitreAttackNodesViewModel.Nodes.IndexOf(node), node.Info, node.ReferenceLink)));
                builder.AddAttribute(9, CssScope);

                builder.OpenElement(10, "img");
                builder.AddAttribute(11, "src", isSelected ? hoverIcon : icon);
                builder.AddAttribute(12, CssScope);
                builder.CloseElement();

                builder.AddContent(13, "  ");

                builder.OpenElement(14, "span");
                builder.AddAttribute(15, "class", isSelected ? "text-white" : "text__gray");
                builder.AddAttribute(16, CssScope);
                builder.AddContent(17, node.Name);
                builder.AddContent(18, " ");
                builder.AddContent(19, hasChildren ? $"({node.Nodes.Count})" : "");
                builder.CloseElement();

                builder.CloseElement();

                // The nested list exists only while this node is open, so closing it removes the
                // child instance together with its selection.
                if (hasChildren && isSelected)
                {
                    builder.OpenElement(20, "ul");
                    builder.AddAttribute(21, "class", isSelected ? "dropdown-menu-opened" : "dropdown-menu");
                    builder.AddAttribute(22, CssScope);
                    builder.OpenComponent<Mitre>(23);
                    builder.AddComponentParameter(24, "MitreAttackNodesViewModel", node);
                    // Passes this level's callback down so that deeper selections reach the same
                    // handler.
                    builder.AddComponentParameter(25, "OnNodeSelected", EventCallback.Factory.Create<(string, string)>(this, OnNodeSelected));
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
