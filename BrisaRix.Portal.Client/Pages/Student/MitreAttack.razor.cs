/*
 * Presents a localized attack-technique reference as a three-level tree of tactics, techniques and
 * sub-techniques, next to a description panel. On initialization the page sets its breadcrumb and
 * placeholder text and creates the MitreAttackCollection. GetTactics then converts that collection
 * into nested MitreAttackNodesViewModel objects, which the Mitre component renders. When that
 * component reports a selected node through OnNodeSelected, SearchNode stores the node's
 * description and reference link, and the right-hand panel re-renders with them.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.MitreAttack;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.MitreAttack;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route(ClientRouting.MitreAttackMatrixRoute)]
public class MitreAttack : ComponentBase
{
    private readonly List<MenuBreadcrumbViewModel> _menuItems = [];
    [Inject]
    private IStringLocalizer<MitreAttack> Localizer { get; init; } = null!;
    /// <summary>
    /// Created by GetMitreAttackMatrixAsync. GetTactics reuses it through ??= and builds its own
    /// only if that step left it null.
    /// </summary>
    private MitreAttackCollection? _mitreAttackCollection;
    /// <summary>
    /// Holds the top-level tactic nodes from the latest GetTactics call. The same list becomes the
    /// Nodes of the root stored in _nodesViewModel.
    /// </summary>
    public List<MitreAttackNodesViewModel>? _nodes;

    private string _description = string.Empty;
    private string _referenceLink = string.Empty;
    /// <summary>
    /// Null until GetTactics succeeds, and null again if it throws. BuildRenderTree shows the tree
    /// only when this is non-null and holds at least one tactic.
    /// </summary>
    public MitreAttackNodesViewModel? _nodesViewModel;
    /// <summary>
    /// Uses every name, description and reference link from the collection as a localizer key, so
    /// all three levels appear in the current culture. The returned root has only Nodes set, and
    /// sub-technique nodes get empty Nodes lists, so the tree stops at depth three. For example,
    /// two tactics with three techniques each, each technique with two sub-techniques, yield 2 + 6
    /// + 12 = 20 nodes below the root.
    /// </summary>
    public MitreAttackNodesViewModel GetTactics()
    {
        // A new list on each call means a second call rebuilds the tree instead of appending to
        // it.
        _nodes = [];
        _mitreAttackCollection ??= new MitreAttackCollection();
        foreach (KeyValuePair<string, Tactic> tacticDictionaryValue in _mitreAttackCollection.Tactics)
        {
            MitreAttackNodesViewModel tacticViewModel = new()
            {
                Name = Localizer[tacticDictionaryValue.Value.TacticName],
                Info = Localizer[tacticDictionaryValue.Value.TacticDescription],
                ReferenceLink = Localizer[tacticDictionaryValue.Value.TacticReferenceLink],
                Nodes = []
            };
            foreach (Technique technique in tacticDictionaryValue.Value.Techniques)
            {
                MitreAttackNodesViewModel techniqueViewModel = new()
                {
                    Name = Localizer[technique.TechniqueName],
                    Info = Localizer[technique.TechniqueDescription],
                    ReferenceLink = Localizer[technique.TechniqueReferenceLink],
                    Nodes = []
                };
                foreach (SubTechnique subtechnique in technique.SubTechniques)
                {
                    techniqueViewModel.Nodes.Add(new MitreAttackNodesViewModel()
                    {
                        Name = Localizer[subtechnique.SubTechniqueName],
                        Info = Localizer[subtechnique.Description],
                        ReferenceLink = Localizer[subtechnique.SubTechniqueReferenceLink],
                        Nodes = []
                    });
                }
                tacticViewModel.Nodes.Add(techniqueViewModel);
            }
            _nodes.Add(tacticViewModel);
        }
        return new MitreAttackNodesViewModel { Nodes = _nodes };
    }

    protected override async Task OnInitializedAsync()
    {
        // This placeholder stays in the description panel until SearchNode replaces it.
        _description = Localizer["Select a topic"];
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Mitre Att&ck"], null));

        await GetMitreAttackMatrixAsync();
        try
        {
            // If building the tree throws, _nodesViewModel is left null. That hides the tree, but
            // the rest of the page still renders.
            _nodesViewModel = GetTactics();
            StateHasChanged();
        }
        catch (Exception)
        {
            _nodesViewModel = null;
        }
    }

    private async Task GetMitreAttackMatrixAsync()
    {
        try
        {
            _mitreAttackCollection = new MitreAttackCollection();
            // InvokeAsync runs StateHasChanged through the component's dispatcher. Exceptions here
            // are caught, so OnInitializedAsync goes on to GetTactics either way.
            await InvokeAsync(() => StateHasChanged());
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Receives the (description, link) pair from the Mitre component. Nulls become empty strings,
    /// so the string.IsNullOrEmpty check in BuildRenderTree hides the link line instead of
    /// rendering an empty anchor.
    /// </summary>
    public void SearchNode((string Description, string DescriptionReferenceUrl) node)
    {
        _description = node.Description ?? "";
        _referenceLink = node.DescriptionReferenceUrl ?? "";
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenComponent<MenuBreadcrumb>(2);
        builder.AddComponentParameter(3, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "container");

        builder.OpenElement(6, "h4");
        builder.AddContent(7, Localizer["What is MITRE ATT&CK?"].Value);
        builder.CloseElement();

        builder.OpenElement(8, "p");
        builder.AddContent(9, Localizer["The Adversarial Tactics, Techniques, and Common Knowledge or MITRE ATT&CK is a guideline for classifying and describing cyberattacks and intrusions"].Value);
        builder.CloseElement();

        builder.OpenElement(10, "h4");
        builder.AddContent(11, Localizer["How to explore MITRE ATT&CK Tactic, Techniques and Subtechniques?"].Value);
        builder.CloseElement();

        builder.OpenElement(12, "p");
        builder.AddContent(13, Localizer["Below you will find a list of tactics, click on an specific tactic and under it, you will find its associated techniques."].Value);
        builder.AddContent(14, " ");
        builder.OpenElement(15, "strong");
        builder.AddContent(16, Localizer["Click on a technique to reveal its subtechniques."].Value);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "row py-2 primary__grey rounded-1 m-0");

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "col-6");
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "dropdown");
        if (_nodesViewModel != null && _nodesViewModel.Nodes.Count > 0)
        {
            builder.OpenComponent<Mitre>(23);
            builder.AddComponentParameter(24, "MitreAttackNodesViewModel", _nodesViewModel);
            builder.AddComponentParameter(25, "First", true);
            // Passing this as the receiver ties the callback to this page. The SearchNode method
            // group converts to a handler for the tuple type.
            builder.AddComponentParameter(26, "OnNodeSelected", EventCallback.Factory.Create<(string, string)>(this, SearchNode));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "col-6 border-start border-white");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "descriptive-text");

        builder.OpenElement(31, "p");
        builder.AddContent(32, _description);
        builder.CloseElement();

        // The More info paragraph appears only after a node with a reference link has been
        // selected, because _referenceLink starts empty.
        if (!string.IsNullOrEmpty(_referenceLink))
        {
            builder.OpenElement(33, "p");
            builder.AddContent(34, Localizer["More info: "].Value);
            builder.AddContent(35, " ");
            builder.OpenElement(36, "a");
            builder.AddAttribute(37, "href", _referenceLink);
            builder.AddAttribute(38, "target", "_blank");
            builder.AddAttribute(39, "class", "crimson-link");
            builder.AddContent(40, _referenceLink);
            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes the description panel, the right column, the grey row, the container and the
        // outer row, matching the elements opened above.
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
