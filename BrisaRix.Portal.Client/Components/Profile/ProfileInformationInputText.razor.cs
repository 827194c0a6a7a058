/*
 * Renders a text input bound two ways to a parent string through Model and ModelChanged,
 * optionally preceded by an icon linking to a social media address. Parameters are copied into
 * _model. Each keystroke updates _model and raises ModelChanged, so the parent can pass the new
 * value back on the next parameter set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Profile
{
    public class ProfileInformationInputText : ComponentBase
    {
        [Parameter]
        public string? ImageSrc { get; set; }
        [Parameter]
        public string? Placeholder { get; set; }
        [Parameter]
        public string? SocialMediaHref { get; set; }
        [Parameter]
        public string? Model { get; set; }
        [Parameter]
        public EventCallback<string> ModelChanged { get; set; }

        /// <summary>
        /// Local copy rendered as the input value; a null from an event is kept until the next
        /// OnParametersSet turns a null Model into an empty string.
        /// </summary>
        private string? _model = string.Empty;

        /// <summary>
        /// Model is copied whenever the parent passes parameters, so later changes to Model are
        /// picked up by the input.
        /// </summary>
        protected override void OnParametersSet()
        {
            _model = Model ?? string.Empty;
        }

        /// <summary>
        /// Bound to oninput, so every keystroke reaches the parent, not only blur. A null e.Value
        /// passes null to ModelChanged.
        /// </summary>
        private async Task OnModelChanged(ChangeEventArgs e)
        {
            _model = e.Value?.ToString();
            await ModelChanged.InvokeAsync(_model);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A non-blank ImageSrc picks the input-group layout with the linked icon; a blank or
            // null one picks the plain column layout, which has its own sequence numbers.
            if (!string.IsNullOrWhiteSpace(ImageSrc))
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "row mb-2");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "col input-group");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "input-group-prepend");
                builder.OpenElement(6, "span");
                builder.AddAttribute(7, "class", "input-group-text bg-transparent border-0");
                builder.OpenElement(8, "a");
                // When SocialMediaHref is null, Blazor leaves out the href attribute, but the icon
                // still renders.
                builder.AddAttribute(9, "href", SocialMediaHref);
                builder.AddAttribute(10, "target", "_blank");
                builder.OpenElement(11, "img");
                builder.AddAttribute(12, "src", ImageSrc);
                builder.AddAttribute(13, "class", "red-filter img-span");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(14, "\n            ");
                builder.OpenElement(15, "input");
                builder.AddAttribute(16, "value", _model);
                builder.AddAttribute(17, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnModelChanged));
                builder.AddAttribute(18, "class", "col form-control bg-transparent main__text__color rounded");
                builder.AddAttribute(19, "placeholder", Placeholder);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col mb-2");
            builder.OpenElement(22, "input");
            builder.AddAttribute(23, "value", _model);
            builder.AddAttribute(24, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnModelChanged));
            builder.AddAttribute(25, "class", "form-control bg-transparent main__text__color");
            builder.AddAttribute(26, "placeholder", Placeholder);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
