/*
 * Loads certification programs through a caller-supplied delegate and hands them to ProgramsList
 * together with card, skeleton and empty-state templates. Each parameter set clears the response
 * to Empty, awaits the loader and asks for a re-render. BuildRenderTree then places the optional
 * filter fragment inside a MainContainer above the list. Each card links to a certification route
 * built from the program's Uuid, and the empty state falls back to a localized NoItems message
 * when the caller supplies none.
 */
using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Routing;
using ExternalCourseController = BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Radzen;

namespace BrisaRix.Portal.Client.Components.Home
{
	/// <summary>
	/// Certification counterpart of BootcampList. It differs in card routing, skeleton shape and
	/// the empty-state text.
	/// </summary>
	public class CertificationList : ComponentBase
	{
		/// <summary>
		/// The localizer is read only inside the fallback empty fragment, so the message is looked
		/// up when that fragment is rendered.
		/// </summary>
		[Inject] private IStringLocalizer<CertificationList> Localizer { get; init; }
		
        /// <summary>
        /// This initial value is replaced with Empty in OnParametersSetAsync before the first
        /// render that loads data.
        /// </summary>
        private ExternalCourseController.ResponseOfGetPrograms _responseOfGetCertifications = new();

        /// <summary>
        /// The default sends no request and yields Empty, so a caller that omits this parameter
        /// always gets the empty state.
        /// </summary>
        [Parameter] public Func<Task<ExternalCourseController.ResponseOfGetPrograms>> LoadCertificationsAsync { get; set; } = () =>
        {
            return Task.FromResult(ExternalCourseController.ResponseOfGetPrograms.Empty);
        };

        /// <summary>
        /// Despite the name, this fragment is the empty state for certifications. Callers bind it
        /// by this exact parameter name.
        /// </summary>
        [Parameter] public RenderFragment EmptyBootcampListRenderFragment { get; set; }

        /// <summary>
        /// When this is null, no MainContainer is emitted and ProgramsList is the only output.
        /// </summary>
        [Parameter] public RenderFragment LearningFiltersRenderFragment { get; set; }

        protected override async Task OnParametersSetAsync()
        {
            // Clearing first means stale certifications never render alongside a pending load.
            // Each parameter update refetches.
            _responseOfGetCertifications = ExternalCourseController.ResponseOfGetPrograms.Empty;
            // This is awaited so the render ComponentBase performs after OnParametersSetAsync
            // completes already sees the loaded response.
            await GetCertificationsAsync();
        }

        private async Task GetCertificationsAsync()
        {
            // There is no exception handling here: a failing loader propagates to the renderer.
            _responseOfGetCertifications = await LoadCertificationsAsync.Invoke();

            // InvokeAsync runs StateHasChanged on the renderer's context. Together with the
            // framework's own render after OnParametersSetAsync, a single load can render the list
            // twice.
            await InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers 0 to 2 are emitted only when the filter fragment is set. Because
            // they are fixed literals, the diff can still pair elements across renders when the
            // fragment appears or disappears.
            if (LearningFiltersRenderFragment != null)
            {
                builder.OpenComponent<MainContainer>(0);
                // MainContainer receives the filter block as its ChildContent parameter, so the
                // fragment is wrapped in a new RenderFragment rather than added directly.
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.AddContent(2, LearningFiltersRenderFragment);
                }));
                builder.CloseComponent();
            }

            // IsBootcamps is not passed, so ProgramsList uses its own default for certifications.
            builder.OpenComponent<ProgramsList>(3);
            builder.AddComponentParameter(4, "ProgramResponse", _responseOfGetCertifications);
            // The template is generic over Program: ProgramsList supplies a program, and this
            // lambda builds a single ProgramCard for it.
            builder.AddAttribute(5, "ProgramCardRenderFragment", (RenderFragment<ExternalCourseController.ResponseOfGetPrograms.Program>)(program => cardBuilder =>
            {
                cardBuilder.OpenComponent<ProgramCard>(6);
                cardBuilder.AddComponentParameter(7, "Program", program);
                cardBuilder.AddComponentParameter(8, "ShowSubtitle", true);
                // The URL provider is a delegate, so the card computes its link from its own
                // program's Uuid rather than from a captured value.
                cardBuilder.AddComponentParameter(9, "ProgramUrlProvider",
                    new Func<ExternalCourseController.ResponseOfGetPrograms.Program, string>(programModel => ClientRouting.CertificationsUuid(programModel.Uuid)));
                cardBuilder.CloseComponent();
            }));
            // The skeleton has a title bar plus four text lines, roughly matching a certification
            // card with a subtitle and description.
            builder.AddAttribute(10, "SkeletonTemplateCardFragment", (RenderFragment)(skeletonBuilder =>
            {
                // The first block is a full-width image placeholder 20vh tall, followed by the
                // padded text column.
                skeletonBuilder.OpenElement(11, "div");
                skeletonBuilder.AddAttribute(12, "class", "w-100 flex-1");
                skeletonBuilder.OpenComponent<SkeletonFigure>(13);
                skeletonBuilder.AddComponentParameter(14, "HeightCss", "20vh");
                skeletonBuilder.AddComponentParameter(15, "WidthCss", "100%");
                skeletonBuilder.CloseComponent();
                skeletonBuilder.CloseElement();

                skeletonBuilder.OpenElement(16, "div");
                skeletonBuilder.AddAttribute(17, "class", "w-100 p-3 flex-1 d-flex flex-column justify-content-between");

                skeletonBuilder.OpenElement(18, "div");
                skeletonBuilder.AddAttribute(19, "class", "mb-2");
                // The text-line widths of 90, 75, 95, 85 and 75 percent are staggered so the
                // placeholder lines look like ragged text.
                skeletonBuilder.OpenComponent<SkeletonFigure>(20);
                skeletonBuilder.AddComponentParameter(21, "HeightCss", "1.2rem");
                skeletonBuilder.AddComponentParameter(22, "WidthCss", "90%");
                skeletonBuilder.CloseComponent();
                skeletonBuilder.CloseElement();

                skeletonBuilder.OpenElement(23, "div");
                skeletonBuilder.AddAttribute(24, "class", "mb-3");
                skeletonBuilder.OpenComponent<SkeletonFigure>(25);
                skeletonBuilder.AddComponentParameter(26, "HeightCss", "0.70rem");
                skeletonBuilder.AddComponentParameter(27, "WidthCss", "75%");
                skeletonBuilder.AddComponentParameter(28, "AdditionalClasses", "mb-3");
                skeletonBuilder.CloseComponent();
                skeletonBuilder.CloseElement();

                skeletonBuilder.OpenElement(29, "div");
                skeletonBuilder.AddAttribute(30, "class", "mb-1");
                skeletonBuilder.OpenComponent<SkeletonFigure>(31);
                skeletonBuilder.AddComponentParameter(32, "HeightCss", "0.70rem");
                skeletonBuilder.AddComponentParameter(33, "WidthCss", "95%");
                skeletonBuilder.CloseComponent();
                skeletonBuilder.CloseElement();

                skeletonBuilder.OpenElement(34, "div");
                skeletonBuilder.AddAttribute(35, "class", "mb-1");
                skeletonBuilder.OpenComponent<SkeletonFigure>(36);
                skeletonBuilder.AddComponentParameter(37, "HeightCss", "0.70rem");
                skeletonBuilder.AddComponentParameter(38, "WidthCss", "85%");
                skeletonBuilder.CloseComponent();
                skeletonBuilder.CloseElement();

                skeletonBuilder.OpenElement(39, "div");
                skeletonBuilder.AddAttribute(40, "class", "mb-2");
                skeletonBuilder.OpenComponent<SkeletonFigure>(41);
                skeletonBuilder.AddComponentParameter(42, "HeightCss", "0.70rem");
                skeletonBuilder.AddComponentParameter(43, "WidthCss", "75%");
                skeletonBuilder.CloseComponent();
                skeletonBuilder.CloseElement();

                skeletonBuilder.CloseElement();
            }));
            // When no custom empty fragment is given, the fallback uses the localization key "No
            // certification available" and links to /home.
            builder.AddAttribute(44, "EmptyProgramListRenderFragment", (RenderFragment)(emptyBuilder =>
            {
                // This check runs each time the fragment renders, so supplying the parameter later
                // replaces the fallback without any other change.
                if (EmptyBootcampListRenderFragment == null)
                {
                    emptyBuilder.OpenComponent<NoItems>(45);
                    emptyBuilder.AddComponentParameter(46, "Message", (string)Localizer["No certification available"]);
                    emptyBuilder.AddComponentParameter(47, "Url", "/home");
                    emptyBuilder.CloseComponent();
                    return;
                }
                // Caller content is inserted as-is, without the NoItems wrapper or its /home link.
                emptyBuilder.AddContent(48, EmptyBootcampListRenderFragment);
            }));
            // Sequence numbers 0 to 48 stay unique across this builder and its nested lambdas,
            // which keeps the diff stable for every fragment.
            builder.CloseComponent();
        }
    }
}
