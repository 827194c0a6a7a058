/*
 * One navigation-menu section: a title, its links and icon classes, plus an optional element id, a
 * rendered-element reference and a special-feature flag for the view.
 */
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.Shared.NavMenuResources;

public class MenuItems
{
    public string Title { get; set; } = string.Empty;
    public List<Anchor> Anchors { get; set; } = null!;
    public List<string> IconClasses { get; set; } = null!;

    public ElementReference ElementReference { get; set; } = default!;
    public string? ElementId { get; set; } = null!;
    public bool IsSpecialFeature { get; set; }
}
