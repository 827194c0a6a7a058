/*
 * Draws a loading placeholder of five rows. Each row is a flex row of three SkeletonFigure bars,
 * half width and 1em tall, standing in for the three leaderboard columns while the ranking loads.
 */
namespace BrisaRix.Portal.Client.Components.Leaderboard;

using BrisaRix.Portal.Client.Components.Layout;
using Microsoft.AspNetCore.Components;

public class LoadingLeaderboard : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The fixed sequence numbers repeat on each pass of the loops. Blazor matches the repeated
        // elements by their order, so the row and figure counts should stay constant between
        // renders.
        for(int i = 0; i < 5; i++)
        {
            // row
            __builder.OpenElement(0, "div");
            // SkeletonFigures
            __builder.OpenElement(1, "div");
            __builder.AddAttribute(2, "class", "d-flex justify-content-between mx-3");
            for(int j = 0; j < 3; j++)
            {
                __builder.OpenComponent<BrisaRix.Portal.Client.Components.Layout.SkeletonFigure>(3);
                __builder.AddComponentParameter(4, "WidthCss", "50%");
                __builder.AddComponentParameter(5, "HeightCss", "1em");
                __builder.AddComponentParameter(6, "AdditionalClasses", "my-3");
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
