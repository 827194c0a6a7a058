/*
 * Chooses one of four outputs from ProgramResponse: three skeleton cards while it is null or the
 * shared Empty instance, a grid followed by a carousel when it holds programs, or, when the list
 * is empty, either the caller's empty fragment or a default message. Card markup always comes from
 * the caller's ProgramCardRenderFragment, which is invoked twice per program, once for the grid
 * and once for the carousel. The skeleton helper uses sequences 0 to 27, the program builder 28 to
 * 55 and the empty state 56 to 69, so all positions written into the same builder stay distinct.
 */
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPrograms;

namespace BrisaRix.Portal.Client.Components.Programs
{
    /// <summary>
    /// Renders programs as a grid and as a carousel, skeleton cards while loading, and an
    /// empty-state message when the list has no programs.
    /// </summary>
    public class ProgramsList : ComponentBase
    {
        /// <summary>
        /// Added as a value-less attribute to each element this class opens, so the component's
        /// scoped styles match them; the CarouselCard component itself does not receive it.
        /// </summary>
        private const string CssScope = "b-tj3v9pdyng";

        /// <summary>
        /// Once this is neither null nor Empty, its Programs collection is read with Any and
        /// enumerated, so it must not be null.
        /// </summary>
        [Parameter] public ResponseOfGetPrograms ProgramResponse { get; set; }
        /// <summary>
        /// Invoked once per program for the grid and once more for its carousel slide, so each
        /// program card is rendered twice.
        /// </summary>
        [Parameter] public RenderFragment<ResponseOfGetPrograms.Program> ProgramCardRenderFragment { get; set; }
        [Parameter] public RenderFragment SkeletonTemplateCardFragment { get; set; }
        [Parameter] public RenderFragment EmptyProgramListRenderFragment { get; set; }
        /// <summary>
        /// This flag and IsBootcamps are only forwarded unchanged to CarouselCard.
        /// </summary>
        [Parameter] public bool IsPathways { get; set; }
        [Parameter] public bool IsBootcamps { get; set; }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Null or the shared Empty instance both mean still loading; three skeleton cards are
            // shown.
            if (ProgramResponse == null || ReferenceEquals(ProgramResponse, ResponseOfGetPrograms.Empty))
            {
                // The count is fixed at three and does not depend on how many programs will
                // arrive; at col-lg-4, three cards fill one twelve-column row.
                for (var i = 0; i < 3; i++)
                    BuildSkeletonCard(builder);
                return;
            }

            // A loaded response with no programs falls through to the empty state.
            if (ProgramResponse.Programs.Any())
            {
                // The grid and the carousel are both emitted every time, one after the other.
                BuildPrograms(builder);
                return;
            }

            // With no custom empty fragment, a default message links to /courses.
            if (EmptyProgramListRenderFragment == null)
            {
                // These sequences begin at 56, just past the carousel's last sequence, 55, so the
                // ranges of the three branches do not overlap.
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "w-100 p-4");
                builder.AddAttribute(58, CssScope);
                builder.OpenElement(59, "p");
                builder.AddAttribute(60, CssScope);
                builder.AddContent(61, "Can't see the programs? Check the ");
                builder.OpenElement(62, "span");
                builder.AddAttribute(63, CssScope);
                builder.OpenElement(64, "a");
                builder.AddAttribute(65, "class", "text-danger");
                builder.AddAttribute(66, "href", "/courses");
                builder.AddAttribute(67, CssScope);
                builder.AddContent(68, "Courses");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            // The caller's fragment is inserted as-is, without the scoped wrapper div of the
            // default message.
            builder.AddContent(69, EmptyProgramListRenderFragment);
        }

        /// <summary>
        /// Called three times with the same sequences; the numbers name positions in the code, so
        /// repeating them in a loop is allowed.
        /// </summary>
        private void BuildSkeletonCard(RenderTreeBuilder builder)
        {
            // The column div and the card div opened here are closed at the end of this method,
            // whichever branch fills them.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-lg-4 mb-4 col-12 col-sm-6");
            builder.AddAttribute(2, CssScope);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "card card-body p-0 m-0 w-100 secondary__grey border-0 d-flex flex-column");
            builder.AddAttribute(5, CssScope);

            // A caller template replaces the built-in skeleton layout inside the card shell.
            if (SkeletonTemplateCardFragment != null)
            {
                builder.AddContent(6, SkeletonTemplateCardFragment);
            }
            else
            {
                // The built-in layout is a 12rem-high image block followed by a text area holding
                // an 85%-wide title bar and a 70%-wide subtitle bar.
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "w-100 flex-1");
                builder.AddAttribute(9, CssScope);
                builder.OpenComponent<SkeletonFigure>(10);
                builder.AddComponentParameter(11, "HeightCss", "12rem");
                builder.AddComponentParameter(12, "WidthCss", "100%");
                builder.CloseComponent();
                builder.CloseElement();

                builder.AddMarkupContent(13, "\n                    ");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "w-100 p-3 flex-1 d-flex flex-column justify-content-between");
                builder.AddAttribute(16, CssScope);
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "mb-3");
                builder.AddAttribute(19, CssScope);
                builder.OpenComponent<SkeletonFigure>(20);
                builder.AddComponentParameter(21, "HeightCss", "1.25rem");
                builder.AddComponentParameter(22, "WidthCss", "85%");
                builder.AddComponentParameter(23, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.AddMarkupContent(24, "\n                            ");
                builder.OpenComponent<SkeletonFigure>(25);
                builder.AddComponentParameter(26, "HeightCss", ".8rem");
                builder.AddComponentParameter(27, "WidthCss", "70%");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // These two closes match the card div and the column div opened at the start, so both
            // branches leave the builder balanced.
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildPrograms(RenderTreeBuilder builder)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "programs");
            builder.AddAttribute(30, CssScope);
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row");
            builder.AddAttribute(33, CssScope);
            // ProgramCardRenderFragment must be set whenever there are programs, or this call
            // throws.
            foreach (var program in ProgramResponse.Programs)
            {
                // Each program gets its own column; at col-lg-4, five programs lay out as a row of
                // three followed by a row of two.
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "col-lg-4 mb-4 col-md-4 col-sm-6");
                builder.AddAttribute(36, CssScope);
                builder.AddContent(37, ProgramCardRenderFragment(program));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(38, "\n    ");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "carousel");
            builder.AddAttribute(41, CssScope);

            // Index is captured by the carousel fragment and is never reset, so only the first
            // render of that fragment marks an item active.
            var index = 0;
            // CarouselCard receives its slides through CarouselCardRenderFragment, which is built
            // inline below and reads ProgramResponse when the fragment runs, not when this method
            // runs.
            builder.OpenComponent<CarouselCard>(42);
            builder.AddComponentParameter(43, "IsPathways", IsPathways);
            builder.AddComponentParameter(44, "IsBootcamps", IsBootcamps);
            builder.AddAttribute(45, "CarouselCardRenderFragment", (RenderFragment)(carousel =>
            {
                foreach (var program in ProgramResponse.Programs)
                {
                    // Each program becomes its own carousel-item holding a single-column row, so
                    // the number of slides equals the number of programs.
                    carousel.OpenElement(46, "div");
                    // Only the first item gets "active", which the carousel needs to show one
                    // slide at the start.
                    carousel.AddAttribute(47, "class", "carousel-item " + (index == 0 ? "active" : ""));
                    carousel.AddAttribute(48, CssScope);
                    carousel.OpenElement(49, "div");
                    carousel.AddAttribute(50, "class", "row");
                    carousel.AddAttribute(51, CssScope);
                    carousel.OpenElement(52, "div");
                    carousel.AddAttribute(53, "class", "col-lg-4 mb-4 col-12 col-sm-6");
                    carousel.AddAttribute(54, CssScope);
                    carousel.AddContent(55, ProgramCardRenderFragment(program));
                    carousel.CloseElement();
                    carousel.CloseElement();
                    carousel.CloseElement();
                    index++;
                }
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
