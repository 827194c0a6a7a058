/*
 * Renders one program as a clickable card. When parameters arrive, the Program is wrapped in a
 * ProgramCardViewModel. BuildRenderTree then emits an anchor around a Card component, and the
 * Card's Body fragment lays out a price label, the title, an optional yearly salary, an optional
 * subtitle and a View button. The anchor and the button both go through NavigateToProgram, which
 * asks ProgramUrlProvider for the target URL on each click.
 */
using BrisaRix.Portal.Client.ViewModels.Programs;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Globalization;

namespace BrisaRix.Portal.Client.Components.Programs
{
    public class ProgramCard : ComponentBase
    {
        /// <summary>
        /// Attribute name added without a value to each element this component emits, so the rules
        /// of its scoped stylesheet match. AddPriceLabel also writes it by hand into raw icon
        /// markup.
        /// </summary>
        private const string CssScope = "b-6nspaj5fko";

        [Inject] private IStringLocalizer<ProgramCard> Localizer { get; set; }
        [Inject] private NavigationManager NavigationManager { get; init; }
        [Parameter] public bool ShowEstimatedYearlySalary { get; set; } = false;
        [Parameter] public bool ShowSubtitle { get; set; }
        /// <summary>
        /// Invoked with the current Program on every click. If it is null, the click throws, not
        /// the render.
        /// </summary>
        [Parameter] public Func<ResponseOfGetPrograms.Program, string> ProgramUrlProvider { get; set; }
        [Parameter] public ResponseOfGetPrograms.Program Program { get; set; }

        private const string DefaultImageRoute = "/img/program-default-image.png";

        /// <summary>
        /// Fixes currency formatting to US dollars whatever the user's culture. For example, 85000
        /// formatted with "C0" renders as "$85,000".
        /// </summary>
        private CultureInfo _dollarCultureInfo = new CultureInfo("en-US");

        /// <summary>
        /// Starts as Empty so a render before the first OnParametersSet has something to read.
        /// </summary>
        public ProgramCardViewModel ViewModel { get; set; } = ProgramCardViewModel.Empty;

        /// <inheritdoc />
        protected override void OnParametersSet()
        {
            // Rebuilt from Program on every parameter update, so any change made to the previous
            // view model, such as an image URL swap, is discarded.
            ViewModel = new ProgramCardViewModel(Program);
        }

        private void UseDefaultImage()
            => ViewModel.ImageUrl = DefaultImageRoute;

        private void NavigateToProgram()
            => NavigationManager.NavigateTo(ProgramUrlProvider(Program), false, false);

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToProgram));
            builder.AddAttribute(2, CssScope);
            builder.OpenComponent<Card>(3);
            builder.AddComponentParameter(4, "ImageAlt", ViewModel.Title);
            builder.AddComponentParameter(5, "ImageSrc", ViewModel.ImageUrl);
            builder.AddComponentParameter(6, "Classes", "h-100 w-100 d-flex flex-column primary__grey");
            // Body goes in through AddAttribute as a RenderFragment, so Card renders BuildCardBody
            // in its own slot. The body's sequence numbers start at 8, continuing the count used
            // here.
            builder.AddAttribute(7, "Body", (RenderFragment)BuildCardBody);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildCardBody(RenderTreeBuilder body)
        {
            body.OpenElement(8, "div");
            body.AddAttribute(9, "class", "card-body p-0 m-0 w-100 border-0 d-flex flex-column");
            body.AddAttribute(10, CssScope);

            // Each branch gets its own sequence range because AddPriceLabel uses sequence through
            // sequence+4. Free takes 11–15, Paid takes 16–20, and the next element starts at 21
            // with no overlap.
            if (Program.IsFree)
                AddPriceLabel(body, 11, "fas fa-piggy-bank", Localizer["Free"].Value);
            else
                AddPriceLabel(body, 16, "fas fa-star", Localizer["Paid"].Value);

            body.OpenElement(21, "div");
            body.AddAttribute(22, "class", "w-100 px-3 pb-3 pt-1 d-flex flex-column justify-content-between");
            body.AddAttribute(23, CssScope);

            body.OpenElement(24, "div");
            body.AddAttribute(25, "class", "mb-2");
            body.AddAttribute(26, CssScope);

            body.OpenElement(27, "div");
            body.AddAttribute(28, "class", "w-100 dotted-inline");
            body.AddAttribute(29, CssScope);
            body.OpenElement(30, "p");
            body.AddAttribute(31, "class", "main__text__color fw-bold");
            body.AddAttribute(32, CssScope);
            body.AddContent(33, ViewModel.Title);
            body.CloseElement();
            body.CloseElement();

            // Salary text appears only when the parent opts in, since the parameter defaults to
            // false. The amount is followed by a space and the localized "per year".
            if (ShowEstimatedYearlySalary)
            {
                body.OpenElement(34, "small");
                body.AddAttribute(35, CssScope);
                body.OpenElement(36, "span");
                body.AddAttribute(37, "class", "text-danger");
                body.AddAttribute(38, CssScope);
                body.AddContent(39, ViewModel.EstimatedYearlySalary.ToString("C0", _dollarCultureInfo));
                body.CloseElement();
                body.AddContent(40, " ");
                body.AddContent(41, Localizer["per year"].Value);
                body.CloseElement();
            }

            body.CloseElement();

            if (ShowSubtitle)
            {
                body.OpenElement(42, "span");
                body.AddAttribute(43, CssScope);
                body.AddContent(44, ViewModel.Subtitle);
                body.CloseElement();
            }

            // Closes the px-3 wrapper and then the card-body div, so the button row below renders
            // as a sibling after card-body within the Body fragment.
            body.CloseElement();
            body.CloseElement();

            body.AddMarkupContent(45, "\n            ");
            body.OpenElement(46, "div");
            body.AddAttribute(47, "class", "d-flex justify-content-center py-1");
            body.AddAttribute(48, CssScope);
            body.OpenElement(49, "button");
            body.AddAttribute(50, "class", "btn galrizo-btn-red main__text__color portal-btn");
            // Uses the same handler as the outer anchor, so the button and the card surface lead
            // to the same URL.
            body.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToProgram));
            body.AddAttribute(52, CssScope);
            body.AddContent(53, Localizer["View"].Value);
            body.CloseElement();
            body.CloseElement();
        }

        /// <summary>
        /// Emits a label with an icon and text at five consecutive sequence numbers starting at
        /// sequence, so callers must leave that range free. The icon is raw markup, and the builder
        /// cannot add attributes to it, so CssScope is written into the string.
        /// </summary>
        private static void AddPriceLabel(RenderTreeBuilder body, int sequence, string iconClass, string text)
        {
            body.OpenElement(sequence, "label");
            body.AddAttribute(sequence + 1, "class", "text-danger fw-bold text-start mt-2 ms-3 w-100");
            body.AddAttribute(sequence + 2, CssScope);
            body.AddMarkupContent(sequence + 3, $"<i class=\"{iconClass}\" {CssScope}></i> ");
            body.AddContent(sequence + 4, text);
            body.CloseElement();
        }
    }
}
