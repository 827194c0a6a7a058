/*
 * Renders a placeholder grid while student cards load, made of PlaceholderCards cards built from
 * skeleton shapes. The two outer divs use the same classes as UserCard's wrappers, so the
 * placeholders take the same width and spacing in the grid as the loaded cards. The shapes sit
 * where a card shows its avatar, its text rows and its button.
 */
using BrisaRix.Portal.Client.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Students
{
    public class LoadingUsers : ComponentBase
    {
        /// <summary>
        /// Eight cards are drawn, each with one circular bar, PlaceholderLines text bars and one
        /// button-sized bar.
        /// </summary>
        private const int PlaceholderCards = 8;

        private const int PlaceholderLines = 4;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers repeat on each iteration, which Blazor allows for siblings produced
            // by a loop. The inner loop likewise reuses 9 to 12 for every bar.
            for (int card = 0; card < PlaceholderCards; card++)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "col-sm d-flex flex-column align-items-center rounded mb-4");

                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "w-100 rounded d-flex flex-column align-items-center pt-3 pb-3 secondary__grey");

                // The 4em circle takes the place of the round profile image.
                builder.OpenComponent<SkeletonFigure>(4);
                builder.AddComponentParameter(5, "AdditionalClasses", "d-flex flex-column align-items-center");
                builder.AddComponentParameter(6, "Circle", true);
                builder.AddComponentParameter(7, "WidthCss", "4em");
                builder.AddComponentParameter(8, "HeightCss", "4em");
                builder.CloseComponent();

                for (int line = 0; line < PlaceholderLines; line++)
                {
                    builder.OpenComponent<SkeletonFigure>(9);
                    builder.AddComponentParameter(10, "WidthCss", "75%");
                    builder.AddComponentParameter(11, "HeightCss", "1em");
                    builder.AddComponentParameter(12, "AdditionalClasses", "my-3 d-flex flex-column align-items-center");
                    builder.CloseComponent();
                }

                // The 6.3em by 2em bar takes the place of the profile button at the foot of a real
                // card.
                builder.OpenComponent<SkeletonFigure>(13);
                builder.AddComponentParameter(14, "WidthCss", "6.3em");
                builder.AddComponentParameter(15, "HeightCss", "2em");
                builder.AddComponentParameter(16, "AdditionalClasses", "my-2 d-flex flex-column align-items-center");
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
