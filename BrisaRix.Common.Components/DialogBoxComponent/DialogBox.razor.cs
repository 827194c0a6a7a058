/*
 * A Blazor modal dialog that renders nothing until Show is called. Once shown, it builds a
 * Bootstrap-style backdrop, a dialog and a content panel that hold the caller's header, body and
 * footer fragments. CloseAsync does all closing, reached from the header button, an Escape key
 * press that bubbles to the backdrop, or a backdrop click while the pointer is outside the panel.
 * It hides the dialog, clears focus tracking and notifies the owner through CloseEventCallback.
 * After a visible render, OnAfterRenderAsync focuses the panel once per opening so key presses
 * arrive, and mouse-over and mouse-out on the panel keep the MouseIsInside flag that the backdrop
 * click reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Common.Components.DialogBoxComponent
{
    public class DialogBox : ComponentBase
    {
        /// <summary>
        /// Added without a value to every rendered element so that Blazor CSS isolation selectors
        /// matching this attribute style each one.
        /// </summary>
        private const string ScopeAttribute = "b-5za1ml9vny";

        private bool IsVisible { get; set; }

        /// <summary>
        /// Set after the first focus following an opening and cleared by CloseAsync, so focus moves
        /// once per opening rather than on every re-render.
        /// </summary>
        private bool AlreadyFocused { get; set; }

        /// <summary>
        /// Captured while the content panel renders, so it is only meaningful after a render in
        /// which the dialog was visible.
        /// </summary>
        private ElementReference DivElementReference { get; set; }

        [Parameter]
        public string Classes { get; set; }

        [Parameter]
        public bool IsCenteredVertically { get; set; } = true;

        [Parameter]
        public bool IsScrollableVertically { get; set; } = true;

        [Parameter]
        public bool StopPropagationOnClickEvent { get; set; }

        [Parameter]
        public EventCallback<bool> CloseEventCallback { get; set; }

        [Parameter]
        public RenderFragment Header { get; set; }

        [Parameter]
        public RenderFragment Body { get; set; }

        [Parameter]
        public RenderFragment Footer { get; set; }

        [Parameter]
        public string CssBackgroundColor { get; set; } = "#161717";

        [Parameter]
        public string CssForegroundColor { get; set; } = "#FFF";

        [Parameter]
        public int BorderWidth { get; set; }

        [Parameter]
        public string CssBorderColor { get; set; } = "#FFF";

        /// <summary>
        /// BorderWidth is clamped at zero, so -3 yields "border: 0px solid #FFF;"; the colour
        /// strings are inserted as given.
        /// </summary>
        private string ModalContentStyle
        {
            get
            {
                return
                    "background-color: " + CssBackgroundColor + ";" +
                    "color: " + CssForegroundColor + ";" +
                    $"border: {Math.Max(0, BorderWidth)}px solid {CssBorderColor};";
            }
        }

        /// <summary>
        /// With both flags at their default true this returns "modal-dialog modal-dialog-centered
        /// modal-dialog-scrollable"; with both false, just "modal-dialog".
        /// </summary>
        private string ModalDialogClasses
        {
            get
            {
                var classes = new List<string> { "modal-dialog" };
                if (IsCenteredVertically)
                {
                    classes.Add("modal-dialog-centered");
                }
                if (IsScrollableVertically)
                {
                    classes.Add("modal-dialog-scrollable");
                }
                return string.Join(' ', [.. classes]);
            }
        }

        /// <summary>
        /// Starting true means a backdrop click before any mouse-out from the panel does not close
        /// the dialog.
        /// </summary>
        private bool MouseIsInside { get; set; } = true;

        public void Show()
        {
            IsVisible = true;
            StateHasChanged();
        }

        /// <summary>
        /// The owner's callback receives true and is awaited before StateHasChanged removes the
        /// markup.
        /// </summary>
        public async Task CloseAsync()
        {
            IsVisible = false;
            AlreadyFocused = false;
            await CloseEventCallback.InvokeAsync(true);
            StateHasChanged();
        }

        private async Task HandleKeyDownAsync(KeyboardEventArgs keyboardEvent)
        {
            if (keyboardEvent.Key == "Escape")
            {
                await CloseAsync();
            }
        }

        /// <summary>
        /// firstRender is ignored; focusing needs the element reference captured by the render that
        /// just finished, which is why this is not done in Show.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (IsVisible && !AlreadyFocused)
            {
                await DivElementReference.FocusAsync();
                AlreadyFocused = true;
            }
        }

        private void MouseOut()
        {
            MouseIsInside = false;
        }

        private void MouseOver()
        {
            MouseIsInside = true;
        }

        /// <summary>
        /// Clicks inside the panel bubble to the backdrop's onclick too; the MouseIsInside check
        /// stops those from closing, and StopPropagationOnClickEvent set true disables
        /// backdrop-click closing altogether.
        /// </summary>
        private async Task TryClosingAsync()
        {
            if (!StopPropagationOnClickEvent && !MouseIsInside)
            {
                await CloseAsync();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While hidden no markup exists, so the captured reference is stale after closing
            // until the next Show.
            if (!IsVisible)
            {
                return;
            }

            // Modal backdrop
            builder.OpenElement(0, "div");
            // Sequence numbers are fixed constants that let the diff match elements across
            // renders; new entries need unique numbers. A null Classes leaves just a trailing
            // space.
            builder.AddAttribute(1, "class", "modal fade show d-block h-100 " + Classes);
            builder.AddAttribute(2, "tabindex", "-1");
            builder.AddAttribute(3, "role", "dialog");
            // Key presses from the focused panel bubble up to here, which is how Escape reaches
            // HandleKeyDownAsync.
            builder.AddAttribute(4, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDownAsync));
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TryClosingAsync));
            builder.AddAttribute(6, ScopeAttribute);

            // Dialog
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", ModalDialogClasses);
            builder.AddAttribute(9, "role", "document");
            builder.AddAttribute(10, ScopeAttribute);

            // Content
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "modal-content");
            builder.AddAttribute(13, "style", ModalContentStyle);
            // tabindex 0 makes the panel focusable, which the FocusAsync call in
            // OnAfterRenderAsync relies on.
            builder.AddAttribute(14, "tabindex", "0");
            builder.AddAttribute(15, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOut));
            builder.AddAttribute(16, "onmouseover", EventCallback.Factory.Create<MouseEventArgs>(this, MouseOver));
            builder.AddAttribute(17, ScopeAttribute);
            builder.AddElementReferenceCapture(18, reference => DivElementReference = reference);

            // Header
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "modal-header");
            builder.AddAttribute(21, ScopeAttribute);
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "modal-title");
            builder.AddAttribute(24, ScopeAttribute);
            builder.AddContent(25, Header);
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n                    ");
            builder.OpenElement(27, "button");
            builder.AddAttribute(28, "type", "button");
            // Calls CloseAsync directly, so this button closes regardless of
            // StopPropagationOnClickEvent or pointer position.
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAsync));
            builder.AddAttribute(30, "class", "btn-close btn-close-white text-white");
            builder.AddAttribute(31, "data-dismiss", "modal");
            builder.AddAttribute(32, "aria-label", "Close");
            builder.AddAttribute(33, ScopeAttribute);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(34, "\r\n                ");

            // Body
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "modal-body");
            builder.AddAttribute(37, ScopeAttribute);
            builder.AddContent(38, Body);
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n                ");

            // Footer
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "modal-footer");
            builder.AddAttribute(42, ScopeAttribute);
            builder.AddContent(43, Footer);
            builder.CloseElement();

            // Closes the content panel, the dialog and the backdrop in that order; header, body
            // and footer were closed above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
