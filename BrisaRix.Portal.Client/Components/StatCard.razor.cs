using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// Represents a statistics card component.
/// </summary>
public class StatCard : ComponentBase
{
    /// <summary>
    /// Gets or sets the value of the statistics card.
    /// </summary>
    [Parameter]
    public int Value { get; set; }

    /// <summary>
    /// Gets or sets the maximum value of the statistics card.
    /// </summary>
    [Parameter]
    public int? MaximumValue { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the value is a percentage.
    /// </summary>
    [Parameter]
    public bool IsPercentage { get; set; }

    /// <summary>
    /// Gets or sets the label of the statistics card.
    /// </summary>
    [Parameter]
    public string Label { get; set; } = null!;

    /// <summary>
    /// Starts from the empty model so the first render shows the spinner before parameters are
    /// applied.
    /// </summary>
    private IStatCardViewModel ViewModel { get; set; } = StatCardViewModel.Empty;

    /// <summary>
    /// Invoked when the component parameters are set.
    /// </summary>
    protected override void OnParametersSet()
    {
        // Rebuilt on each parameter set so the card follows new values from the parent.
        ViewModel = new StatCardViewModel(Value, IsPercentage, MaximumValue, Label);
    }

    /// <summary>
    /// Builds the card, showing a spinner while the value is not yet known.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card bg-transparent border-0 d-flex flex-column stat-card-spacing");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dashboard__profile__numbers main__text__color");

        // A value text containing the empty model's text is taken as "not loaded yet" and shows a
        // spinner instead of the numbers.
        if (ViewModel.ValueText.Contains(StatCardViewModel.Empty.ValueText))
        {
            builder.OpenComponent<BorderSpinner>(4);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-sm");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "text-center d-flex flex-column rounded pt-2 pb-3 stats-and-achievements primary__grey");
            builder.OpenElement(9, "p");
            builder.AddAttribute(10, "class", "card-title fs-2");
            builder.AddContent(11, ViewModel.ValueText);
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "secondary__number");
            // Separator and maximum text come from the view model, which decides how a missing
            // maximum or a percentage is shown.
            builder.AddContent(14, ViewModel.Separator);
            builder.AddContent(15, ViewModel.MaximumValueText);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(16, "h6");
            builder.AddAttribute(17, "class", "card-text");
            builder.AddContent(18, ViewModel.Label);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}
