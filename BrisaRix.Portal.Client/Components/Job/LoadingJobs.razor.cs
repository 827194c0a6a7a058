/*
 * Renders skeleton placeholders while jobs load, and LoadingType chooses the layout. Jobs produces
 * four placeholder cards shaped like the job summary cards. Details produces one placeholder laid
 * out like the full job details view. Both are built from SkeletonFigure components, and any other
 * LoadingType value renders nothing, since the switch has no default case.
 */
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Job;

public partial class LoadingJobs : ComponentBase
{
    [Parameter]
    public LoadingTypes LoadingType { get; set; }

    /// <summary>
    /// Sequence numbers never overlap between the two cases (0–18 for Jobs, 19–82 for Details), so
    /// frames from one layout are never matched against the other.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        switch (LoadingType)
        {
            // Every pass of the loop reuses sequence numbers 0 to 18, as Blazor expects in loops,
            // so each call site keeps one number and the renderer matches the four cards by
            // position.
            case LoadingTypes.Jobs:
                for (int card = 0; card < 4; card++)
                {
                    // These wrapper classes are the same as the outer two divs of the job summary
                    // card, so the placeholder takes up the same space.
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "class", "col-sm d-flex flex-column align-items-center rounded mb-4");
                    builder.OpenElement(3, "div");
                    builder.AddAttribute(4, "class", "w-100 rounded d-flex flex-column align-items-center pt-3 pb-3 secondary__grey");

                    // A 4em circle stands where the card's round photo goes.
                    builder.OpenComponent<SkeletonFigure>(6);
                    builder.AddComponentParameter(7, "AdditionalClasses", "d-flex flex-column align-items-center");
                    builder.AddComponentParameter(8, "Circle", true);
                    builder.AddComponentParameter(9, "WidthCss", "4em");
                    builder.AddComponentParameter(10, "HeightCss", "4em");
                    builder.CloseComponent();

                    // Five 75%-wide lines stand in for the card's text rows: company, title,
                    // location, job type and posting age.
                    for (int line = 0; line < 5; line++)
                    {
                        builder.OpenComponent<SkeletonFigure>(11);
                        builder.AddComponentParameter(12, "WidthCss", "75%");
                        builder.AddComponentParameter(13, "HeightCss", "1em");
                        builder.AddComponentParameter(14, "AdditionalClasses", "my-3 d-flex flex-column align-items-center");
                        builder.CloseComponent();
                    }

                    // A 6.3em by 2em block stands in for the View Details button.
                    builder.OpenComponent<SkeletonFigure>(15);
                    builder.AddComponentParameter(16, "WidthCss", "6.3em");
                    builder.AddComponentParameter(17, "HeightCss", "2em");
                    builder.AddComponentParameter(18, "AdditionalClasses", "my-2 d-flex flex-column align-items-center");
                    builder.CloseComponent();

                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Returning here ends the render after the four cards.
                return;

            // This layout repeats the job_info_container structure: a title row, a divider, a row
            // of columns and a description block.
            case LoadingTypes.Details:
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "job_info_container");

                // Two 1em bars take the places of the title and the Apply button.
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "d-flex");
                builder.OpenComponent<SkeletonFigure>(25);
                builder.AddComponentParameter(26, "WidthCss", "75%");
                builder.AddComponentParameter(27, "HeightCss", "1em");
                builder.CloseComponent();
                builder.AddMarkupContent(28, " ");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "col-sm d-flex align-items-center justify-content-end");
                builder.OpenComponent<SkeletonFigure>(32);
                builder.AddComponentParameter(33, "WidthCss", "75%");
                builder.AddComponentParameter(34, "HeightCss", "1em");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(35, " <hr class=\"line\"> ");
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "d-flex justify-content-between mx-3");
                // Five placeholders line up with the five icon columns of the detail row.
                for (int column = 0; column < 5; column++)
                {
                    builder.OpenComponent<SkeletonFigure>(39);
                    builder.AddComponentParameter(40, "WidthCss", "75%");
                    builder.AddComponentParameter(41, "HeightCss", "1em");
                    builder.CloseComponent();
                }
                builder.CloseElement();

                builder.AddMarkupContent(42, " ");
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "mt-3 col-12");
                // A 40%-wide bar stands in for the description heading.
                builder.OpenComponent<SkeletonFigure>(46);
                builder.AddComponentParameter(47, "WidthCss", "40%");
                builder.AddComponentParameter(48, "HeightCss", "1em");
                builder.AddComponentParameter(49, "AdditionalClasses", "mb-3");
                builder.CloseComponent();
                builder.AddMarkupContent(50, " ");

                // Six lines of varying widths (100%, 75%, 50%, 100%, 100% and 25%) suggest a
                // paragraph of description text; the fifth is 2em tall instead of 1.5em.
                builder.OpenElement(51, "p");
                builder.AddAttribute(52, "class", "main__text__color job_description");
                builder.OpenComponent<SkeletonFigure>(54);
                builder.AddComponentParameter(55, "WidthCss", "100%");
                builder.AddComponentParameter(56, "HeightCss", "1.5em");
                builder.AddComponentParameter(57, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.AddMarkupContent(58, " ");
                builder.OpenComponent<SkeletonFigure>(59);
                builder.AddComponentParameter(60, "WidthCss", "75%");
                builder.AddComponentParameter(61, "HeightCss", "1.5em");
                builder.AddComponentParameter(62, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.AddMarkupContent(63, " ");
                builder.OpenComponent<SkeletonFigure>(64);
                builder.AddComponentParameter(65, "WidthCss", "50%");
                builder.AddComponentParameter(66, "HeightCss", "1.5em");
                builder.AddComponentParameter(67, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.AddMarkupContent(68, " ");
                builder.OpenComponent<SkeletonFigure>(69);
                builder.AddComponentParameter(70, "WidthCss", "100%");
                builder.AddComponentParameter(71, "HeightCss", "1.5em");
                builder.AddComponentParameter(72, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.AddMarkupContent(73, " ");
                builder.OpenComponent<SkeletonFigure>(74);
                builder.AddComponentParameter(75, "WidthCss", "100%");
                builder.AddComponentParameter(76, "HeightCss", "2em");
                builder.AddComponentParameter(77, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.AddMarkupContent(78, " ");
                builder.OpenComponent<SkeletonFigure>(79);
                builder.AddComponentParameter(80, "WidthCss", "25%");
                builder.AddComponentParameter(81, "HeightCss", "1.5em");
                builder.AddComponentParameter(82, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.CloseElement();

                // These two closes end the description div and the outer job_info_container.
                builder.CloseElement();
                builder.CloseElement();
                return;
        }
    }
}
