using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// Represents a component that displays statistics data.
/// </summary>
public class StatsData : ComponentBase
{
    /// <summary>
    /// Supplies the localized card labels.
    /// </summary>
    [Inject]
    private IStringLocalizer<StatsData> Localizer { get; set; } = null!;

    /// <summary>
    /// Gets or sets the view model for the stats data component.
    /// </summary>
    [Parameter]
    public IStatsDataViewModel ViewModel { get; set; } = StatsDataViewModel.Empty;

    /// <summary>
    /// Builds the rank and badges cards.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row row-cols-1 row-cols-sm-2 row-cols-lg-2 pt-6 pb-6 w-200 h-200 rounded");

        // The rank card passes "N/A" as text, which the badges card does not, so only rank has
        // that fallback.
        builder.OpenComponent<InfoCard>(2);
        builder.AddComponentParameter(3, "Value", ViewModel.UserRank);
        // The counts are cast to nullable int to match the maximum parameter's type, since
        // component parameters are matched by exact type at runtime.
        builder.AddComponentParameter(4, "MaximumValue", (int?)ViewModel.RankCount);
        builder.AddComponentParameter(5, "Text", "N/A");
        builder.AddComponentParameter(6, "Label", Localizer["Rank"].Value);
        builder.CloseComponent();

        builder.OpenComponent<InfoCard>(7);
        builder.AddComponentParameter(8, "Value", ViewModel.BadgesAcquired);
        builder.AddComponentParameter(9, "MaximumValue", (int?)ViewModel.BadgesCount);
        builder.AddComponentParameter(10, "Label", Localizer["Badges"].Value);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
