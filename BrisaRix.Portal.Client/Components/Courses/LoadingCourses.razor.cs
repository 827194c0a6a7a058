/*
 * Draws a placeholder course card made of `SkeletonFigure` blocks, shaped like a loaded card: an
 * image area on top, a title bar, and three description lines. It takes no parameters and holds no
 * state, so it renders the same placeholder every time.
 */
using BrisaRix.Portal.Client.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Courses
{
    public class LoadingCourses : ComponentBase
    {
        /// <summary>
        /// CSS isolation attribute placed on each element so the component's scoped styles reach
        /// them.
        /// </summary>
        private const string ScopeAttribute = "b-uj0fnvk8jy";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Bootstrap sizing: four of twelve columns on large screens (three per row), six on
            // medium (two per row), full width on small.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-lg-4 mb-4 col-md-6 col-sm-12");
            builder.AddAttribute(2, ScopeAttribute);

            // Column flex layout stacks the image placeholder above the text area inside a
            // borderless card.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "card card-body p-0 m-0 w-100 secondary__grey border-0 d-flex flex-column");
            builder.AddAttribute(5, ScopeAttribute);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "w-100 flex-1");
            builder.AddAttribute(8, ScopeAttribute);
            // Image placeholder, 20% of the viewport height and the full card width.
            builder.OpenComponent<SkeletonFigure>(9);
            builder.AddComponentParameter(10, "HeightCss", "20vh");
            builder.AddComponentParameter(11, "WidthCss", "100%");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            // `justify-content-between` pushes the title placeholder to the top of the text area
            // and the description lines to the bottom.
            builder.AddAttribute(13, "class", "w-100 p-3 flex-1 d-flex flex-column justify-content-between");
            builder.AddAttribute(14, ScopeAttribute);

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "mb-3");
            builder.AddAttribute(17, ScopeAttribute);
            // Title placeholder, a single 1.25rem bar at 85% width.
            builder.OpenComponent<SkeletonFigure>(18);
            builder.AddComponentParameter(19, "HeightCss", "1.25rem");
            builder.AddComponentParameter(20, "WidthCss", "85%");
            builder.AddComponentParameter(21, "AdditionalClasses", "mb-1");
            builder.CloseComponent();
            builder.CloseElement();

            // Three description lines at 100%, 90% and 75% width, so the ends look like ragged
            // paragraph text.
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, ScopeAttribute);
            builder.OpenComponent<SkeletonFigure>(24);
            builder.AddComponentParameter(25, "HeightCss", ".75rem");
            builder.AddComponentParameter(26, "WidthCss", "100%");
            builder.AddComponentParameter(27, "AdditionalClasses", "mb-1");
            builder.CloseComponent();
            builder.OpenComponent<SkeletonFigure>(28);
            builder.AddComponentParameter(29, "HeightCss", ".75rem");
            builder.AddComponentParameter(30, "WidthCss", "90%");
            builder.AddComponentParameter(31, "AdditionalClasses", "mb-1");
            builder.CloseComponent();
            builder.OpenComponent<SkeletonFigure>(32);
            builder.AddComponentParameter(33, "HeightCss", ".75rem");
            builder.AddComponentParameter(34, "WidthCss", "75%");
            builder.AddComponentParameter(35, "AdditionalClasses", "mb-1");
            builder.CloseComponent();
            builder.CloseElement();

            // These three closes end the text area, the card and the grid column, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
