using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// Represents a filter component that allows selecting items from an enumeration.
/// </summary>
/// <typeparam name="TItem">The enumeration type.</typeparam>
public class SelectFromEnum<TItem> : ComponentBase
    where TItem : Enum
{
    /// <summary>
    /// Gets or sets the function that determines if an item is selected.
    /// </summary>
    [Parameter]
    public Func<TItem, bool> IsSelectedFunc { get; set; } = null!;

    /// <summary>
    /// Gets or sets the function that determines the display value of an item.
    /// </summary>
    [Parameter]
    public Func<TItem, string> GetDisplayValueFunc { get; set; } = null!;

    /// <summary>
    /// Gets or sets the event callback that is invoked when the selection changes.
    /// </summary>
    [Parameter]
    public EventCallback<ChangeEventArgs> OnChange { get; set; }

    /// <summary>
    /// Gets or sets the text displayed in the badge.
    /// </summary>
    [Parameter]
    public string BadgeText { get; set; } = string.Empty;

    /// <summary>
    /// Builds the render fragment for the select options.
    /// </summary>
    /// <returns>The render fragment for the select options.</returns>
    private RenderFragment BuildSelectOptionsBasedOnEnum()
    {
        // Options are rebuilt from the enum on every render, so adding an enum member adds an
        // option with no change here.
        return builder =>
        {
            foreach (TItem item in Enum.GetValues(typeof(TItem)))
            {
                // Each loop pass reuses the same sequence numbers, which is how Blazor expects
                // repeated content inside one loop to be written.
                builder.OpenElement(0, "option");
                builder.AddAttribute(1, "class", "bg-dark");
                builder.AddAttribute(1, "selected", IsSelectedFunc(item));
                // The option value is the member's name as text, so the change callback receives
                // that name and must parse it back to the enum.
                builder.AddAttribute(1, "value", item);
                builder.AddContent(2, GetDisplayValueFunc(item));
                builder.CloseElement();
            }
        };
    }

    /// <summary>
    /// Builds the badge and the select element of the filter.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "input-group input-group-sm mb-3");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "input-group-text main__text__color border-dark list__filters bg-black");
        builder.AddContent(4, BadgeText);
        builder.CloseElement();
        builder.OpenElement(5, "select");
        builder.AddAttribute(6, "class", "form-select bg-transparent text-white-50 list__filters");
        // The parent's callback is rewrapped with this component as receiver, so this component
        // re-renders after a change.
        builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.AddContent(8, BuildSelectOptionsBasedOnEnum());
        builder.CloseElement();
        builder.CloseElement();
    }
}
