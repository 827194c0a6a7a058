/*
 * Renders a stat card in one of three layouts: a linked image when ImageUrl is set, a loading
 * placeholder when the view model has no usable text or value, or a dismissible bordered box with
 * a label and a value. Whenever parameters are set, a StatCardViewModel is rebuilt from them.
 * BuildRenderTree then reads the label, text and value text from that view model, not from the raw
 * parameters. The close button forwards clicks to the parent's DismissAnnouncementAsync callback.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;

namespace BrisaRix.Portal.Client.Components.Home
{
    /// <summary>
    /// A card containing some information.
    /// <br />
    /// Supports URLs to open or EventCallbacks to execute.
    /// </summary>
    public class InformationalCard : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every element, including the ones written as raw
        /// markup strings below.
        /// </summary>
        private const string CssScope = "b-5qt8orco2v";

        [Inject] private HttpClient HttpClient { get; init; }

        /// <summary>
        /// Starts as StatCardViewModel.Empty. The Empty instance's value text also serves as the
        /// loading marker in BuildRenderTree.
        /// </summary>
        private IStatCardViewModel ViewModel { get; set; } = StatCardViewModel.Empty;

        [Parameter] public int Value { get; set; }

        [Parameter] public int? MaximumValue { get; set; }

        [Parameter] public bool IsPercentage { get; set; }

        [Parameter] public string Label { get; set; }

        [Parameter] public string Text { get; set; }

        [Parameter] public string ImageUrl { get; set; }

        [Parameter] public bool UsePlusSign { get; set; }

        /// <summary>
        /// Only affects the image link. True sets the target to "_blank", and false sets an empty
        /// target, which keeps navigation in the current tab.
        /// </summary>
        [Parameter] public bool RedirectToNewTab { get; set; }

        [Parameter] public string RedirectUrl { get; set; } = string.Empty;

        [Parameter] public EventCallback DismissAnnouncementAsync { get; set; }

        /// <summary>
        /// Runs each time the parent supplies parameters, so the view model follows later changes
        /// and not only the first values.
        /// </summary>
        protected override void OnParametersSet()
        {
            ViewModel = new StatCardViewModel(Value, IsPercentage, MaximumValue, Label, Text, ImageUrl);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card bg-transparent border-0 text-center d-flex flex-column stat-card-spacing");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dashboard__profile__numbers main__text__color");
            builder.AddAttribute(5, CssScope);

            // The card counts as loading when the view model's text is empty, or when its value
            // text contains the Empty view model's value text.
            bool isLoading = ViewModel.Text == string.Empty
                || ViewModel.ValueText.Contains(StatCardViewModel.Empty.ValueText);

            // The image check comes first, so a card with ImageUrl set still shows its link and
            // image even when isLoading is true.
            if (ImageUrl != null)
            {
                builder.OpenElement(6, "a");
                builder.AddAttribute(7, "href", RedirectUrl);
                builder.AddAttribute(8, "target", RedirectToNewTab ? "_blank" : "");
                builder.AddAttribute(9, CssScope);

                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "col-sm mb-4");
                builder.AddAttribute(12, CssScope);

                builder.OpenElement(13, "img");
                builder.AddAttribute(14, "class", "image");
                builder.AddAttribute(15, "src", ImageUrl);
                builder.AddAttribute(16, CssScope);
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }
            else if (isLoading)
            {
                builder.OpenComponent<LoadingAnnouncements>(17);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(18, "button");
                builder.AddAttribute(19, "class", "navbar-toggler me-2 mt-3");
                // Wraps the parameterless DismissAnnouncementAsync as a MouseEventArgs handler
                // bound to this component, dropping the mouse details.
                builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DismissAnnouncementAsync));
                builder.AddAttribute(21, CssScope);
                builder.AddMarkupContent(22, "<i class=\"fas fa-times main__text__color\" " + CssScope + "></i>");
                builder.CloseElement();

                builder.AddMarkupContent(23, "\n");

                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "col-sm mb-4");
                builder.AddAttribute(26, CssScope);

                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "d-flex flex-column border border-danger rounded p-3");
                builder.AddAttribute(29, CssScope);

                builder.OpenElement(30, "h6");
                builder.AddAttribute(31, "class", "card-text");
                builder.AddAttribute(32, CssScope);
                builder.AddContent(33, ViewModel.Label);
                builder.CloseElement();

                if (ViewModel.Text != string.Empty)
                {
                    // The comparison is on the formatted string, so only a value text of exactly
                    // "0" takes this branch. That hides the number and shows the text alone,
                    // prefixed by "+" when UsePlusSign is set.
                    if (ViewModel.ValueText == "0")
                    {
                        builder.OpenElement(34, "p");
                        builder.AddAttribute(35, "class", "card-title text-truncate");
                        // The title repeats the full text, so it can still be read on hover when
                        // text-truncate clips the paragraph.
                        builder.AddAttribute(36, "data-toggle", "tooltip");
                        builder.AddAttribute(37, "data-placement", "top");
                        builder.AddAttribute(38, "title", ViewModel.Text);
                        builder.AddAttribute(39, CssScope);
                        if (UsePlusSign)
                        {
                            builder.AddMarkupContent(40, "<span " + CssScope + ">+</span>");
                        }
                        builder.AddContent(41, ViewModel.Text);
                        builder.CloseElement();
                    }
                    else if (ViewModel.ValueText.Any())
                    {
                        builder.OpenElement(42, "p");
                        builder.AddAttribute(43, "class", "card-title text-truncate");
                        builder.AddAttribute(44, "data-toggle", "tooltip");
                        builder.AddAttribute(45, "data-placement", "top");
                        builder.AddAttribute(46, "title", ViewModel.Text);
                        builder.AddAttribute(47, CssScope);
                        if (UsePlusSign)
                        {
                            // Each plus-sign span has its own sequence number because each sits at
                            // a different source position.
                            builder.AddMarkupContent(48, "<span " + CssScope + ">+</span>");
                        }
                        builder.AddContent(49, ViewModel.ValueText);
                        builder.AddMarkupContent(50, "\n");
                        builder.AddContent(51, ViewModel.Text);
                        builder.CloseElement();
                    }
                }
                else
                {
                    builder.OpenElement(52, "p");
                    builder.AddAttribute(53, "class", "card-title");
                    builder.AddAttribute(54, CssScope);
                    if (UsePlusSign)
                    {
                        builder.AddMarkupContent(55, "<span " + CssScope + ">+</span>");
                    }
                    builder.AddContent(56, ViewModel.ValueText);
                    builder.CloseElement();
                }

                // Closes the bordered box and its col-sm wrapper.
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes the numbers div and the outer card, which all three layouts share.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
