/*
 * Wraps caller-supplied slides in a Bootstrap carousel with previous and next buttons.
 * OnInitialized picks the carousel's element id from the first true flag among IsPathways,
 * IsBootcamps and IsCourses. BuildRenderTree puts that id on the container and uses it as the
 * buttons' data-bs-target, which is how Bootstrap ties the controls to this carousel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

public class CarouselCard : ComponentBase
{
    [Parameter]
    public RenderFragment CarouselCardRenderFragment { get; set; }

    [Parameter]
    public bool IsPathways { get; set; }

    [Parameter]
    public bool IsBootcamps { get; set; }

    [Parameter]
    public bool IsCourses { get; set; }

    /// <summary>
    /// Stays empty when no flag is set; the container then has an empty id and both buttons target
    /// just "#".
    /// </summary>
    private string carouselId = string.Empty;

    /// <summary>
    /// Runs only once, so later changes to the flags leave the id unchanged. The checks set the
    /// priority: with IsPathways and IsCourses both true, the early return leaves the id as
    /// pathwaysCarousel.
    /// </summary>
    protected override void OnInitialized()
    {
        if (IsPathways)
        {
            this.carouselId = "pathwaysCarousel";
            return;
        }

        if (IsBootcamps)
        {
            this.carouselId = "bootcampsCarousel";
            return;
        }

        if (IsCourses)
        {
            this.carouselId = "coursesCarousel";
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var carouselTarget = "#" + this.carouselId;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", this.carouselId);
        builder.AddAttribute(2, "class", "carousel slide");
        // A false interval stops Bootstrap from cycling slides on its own, so the slides move only
        // through the buttons.
        builder.AddAttribute(3, "data-bs-interval", "false");
        builder.AddAttribute(4, "b-lgk2bf0tpb");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "carousel-inner");
        builder.AddAttribute(7, "b-lgk2bf0tpb");
        // The fragment should produce Bootstrap carousel-item elements, one of them marked active,
        // for a slide to be visible.
        builder.AddContent(8, CarouselCardRenderFragment);
        builder.CloseElement();

        builder.AddMarkupContent(9, "\n\n    ");

        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "class", "carousel-control-prev");
        builder.AddAttribute(12, "type", "button");
        builder.AddAttribute(13, "data-bs-target", carouselTarget);
        builder.AddAttribute(14, "data-bs-slide", "prev");
        builder.AddAttribute(15, "b-lgk2bf0tpb");
        builder.AddMarkupContent(16, "<span class=\"carousel-control-prev-icon\" aria-hidden=\"true\" b-lgk2bf0tpb></span>\n        ");
        builder.AddMarkupContent(17, "<span class=\"visually-hidden\" b-lgk2bf0tpb>Previous</span>");
        builder.CloseElement();

        builder.AddMarkupContent(18, "\n    ");

        builder.OpenElement(19, "button");
        builder.AddAttribute(20, "class", "carousel-control-next");
        builder.AddAttribute(21, "type", "button");
        builder.AddAttribute(22, "data-bs-target", carouselTarget);
        builder.AddAttribute(23, "data-bs-slide", "next");
        builder.AddAttribute(24, "b-lgk2bf0tpb");
        builder.AddMarkupContent(25, "<span class=\"carousel-control-next-icon\" aria-hidden=\"true\" b-lgk2bf0tpb></span>\n        ");
        builder.AddMarkupContent(26, "<span class=\"visually-hidden\" b-lgk2bf0tpb>Next</span>");
        builder.CloseElement();

        builder.CloseElement();
    }
}
