/*
 * Renders a statistic card. OnParametersSet wraps the numeric and text parameters in a new
 * StatCardViewModel every time parameters arrive, and the render reads only the view model's
 * formatted strings, except for UsePlusSign, which is read directly. While the value text contains
 * the Empty placeholder's value text, a spinner is drawn instead of the numbers. Otherwise the
 * card shows an optional plus sign, then either Text (when value and maximum both format to "0")
 * or the value, separator and maximum, with the label below.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

public class InfoCard : ComponentBase 
{
    private const string CssScope = "b-x8rafjhv40";

    /// <summary>
    /// Starts as the Empty placeholder. OnParametersSet runs before the first render, so it is
    /// replaced by a freshly built model before anything is drawn.
    /// </summary>
    private IStatCardViewModel ViewModel { get; set; } = StatCardViewModel.Empty;
        
    [Parameter] 
    public int Value { get; set; }
        
    [Parameter]
    public int? MaximumValue { get; set; }
    
    [Parameter]
    public bool IsPercentage { get; set; }

    [Parameter]
    public string? Label { get; set; }
    
    [Parameter] 
    public bool UsePlusSign { get; set; }
    
    [Parameter] 
    public string? Text { get; set; }
        
    /// <summary>
    /// Rebuilt on every parameter update. UsePlusSign is not passed to the model, because the
    /// render reads it directly.
    /// </summary>
    protected override void OnParametersSet()
    {
        ViewModel = new StatCardViewModel(
            value: Value,
            isPercentage: IsPercentage,
            maximumValue: MaximumValue,
            label: Label,
            text: Text
        );
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card bg-transparent border-0 d-flex flex-column stat-card-spacing");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dashboard__profile__numbers main__text__color");
        builder.AddAttribute(5, CssScope);

        // A substring test against the Empty placeholder's value text decides between the spinner
        // and the numbers.
        if (ViewModel.ValueText.Contains(StatCardViewModel.Empty.ValueText))
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "spinner text-center");
            builder.AddAttribute(8, CssScope);
            builder.OpenComponent<BorderSpinner>(9);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-sm");
            builder.AddAttribute(12, CssScope);

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "d-flex flex-column rounded pt-2 pb-2 ps-4 border border-danger primary__grey");
            builder.AddAttribute(15, CssScope);

            builder.OpenElement(16, "p");
            builder.AddAttribute(17, "class", "card-title fs-2");
            builder.AddAttribute(18, CssScope);

            // The plus sign comes before whichever content follows, including the Text fallback.
            if (UsePlusSign)
            {
                builder.AddMarkupContent(19, "<span b-x8rafjhv40>+</span>");
            }

            // Only when both formatted texts are exactly "0" does the card show Text instead of
            // "value, separator, maximum".
            if (ViewModel.ValueText == "0" && ViewModel.MaximumValueText == "0")
            {
                builder.AddContent(20, ViewModel.Text);
            }
            else
            {
                builder.AddContent(21, ViewModel.ValueText);
                builder.OpenElement(22, "span");
                builder.AddAttribute(23, "class", "secondary__number");
                builder.AddAttribute(24, CssScope);
                builder.AddContent(25, ViewModel.Separator);
                builder.AddContent(26, ViewModel.MaximumValueText);
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(28, "h6");
            builder.AddAttribute(29, "class", "card-text");
            builder.AddAttribute(30, CssScope);
            builder.AddContent(31, ViewModel.Label);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}
