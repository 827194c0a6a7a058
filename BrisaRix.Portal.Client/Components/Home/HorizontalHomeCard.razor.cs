/*
 * Renders a horizontal home-page card with a title, a description, an optional lock icon and one
 * action button, building the markup directly through RenderTreeBuilder. Clicking the button calls
 * the parent's ButtonClickHandler. The Deactivated flag and RegisterButtonClass set how the button
 * looks. A private enrollment routine does one of two things. If the course is already underway,
 * it only relabels the button. Otherwise it posts an enroll request for CourseId with the cascaded
 * user's email and then opens the course path in a new tab through JavaScript.
 */
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Request.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components.Home
{
    public class HorizontalHomeCard : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every element this component emits, including the ones
        /// written inside raw markup strings.
        /// </summary>
        private const string CssScope = "b-78uap92kxv";

        /// <summary>
        /// A valid user authentication helper instance.
        /// </summary>
        [Inject] private IUserAuthHelper UserAuthHelper { get; init; }

        /// <summary>
        /// Gets or sets the HTTP client used to perform the enrollment request.
        /// </summary>
        [Inject] private HttpClient HttpClient { get; init; }

        [Inject] private IHttpClientFactory HttpClientFactory { get; init; }

        /// <summary>
        /// Used to call the browser's open function with the course path and the "_blank" target.
        /// </summary>
        [Inject] private IJSRuntime JsRuntime { get; init; }

        [Inject] private IStringLocalizer<HorizontalHomeCard> Localizer { get; set; } = default;

        [Parameter] public string Title { get; set; } = string.Empty;

        [Parameter] public string Description { get; set; } = string.Empty;

        [Parameter] public string Link { get; set; } = string.Empty;


        [Parameter] public string Label { get; set; } = string.Empty;

        /// <summary>
        /// When true, the button gains the "deactivated" class and a lock icon is drawn inside the
        /// card's row.
        /// </summary>
        [Parameter] public bool Deactivated { get; set; }

        [Parameter] public bool EnrolmentButton { get; set; }

        [Parameter] public string CourseId { get; set; } = string.Empty;

        [Parameter] public string RegisterButtonClass { get; set; }= string.Empty;

        [Parameter] public EventCallback ButtonClickHandler { get; set; } = EventCallback.Empty;

        /// <summary>
        /// Must be present whenever an enroll request is built, because its Email fills that
        /// request.
        /// </summary>
        [CascadingParameter]
        private ResponseOfGetUser UserProperties { get; set; }

        protected ResponseOfGetExternalCourses.Course Course { get; set; } = default!;

        protected override async Task OnInitializedAsync()
        {
        }

        /// <summary>
        /// When Course is null or its CourseState holds anything other than the type's default, the
        /// course counts as started and only the label changes. Otherwise the user is enrolled and
        /// the course path may be opened.
        /// </summary>
        private async Task UpdateEnrollStatusButtonAsync()
        {
            Console.WriteLine("UPDATE ENROLL");
            if (Course is null || Course.CourseState != default)
            {
                Label = Localizer["Continue studying!"];
            }
            else
            {
                RequestOfEnrollEmails request = new()
                {
                    Action = "enroll",
                    Courses = CourseId,
                    Emails = UserProperties.Email
                };

                await HttpClient.PostAsJsonAsync(ApiRouting.ExternalCourseControllerRoutes.ExternalCourseRoot(), request);

                // A null or empty path skips the browser call, so the enroll post is then the only
                // effect.
                if (!string.IsNullOrEmpty(Course.CoursePath))
                {
                    await JsRuntime.InvokeVoidAsync("open", Course.CoursePath, "_blank");
                }
            }
        }

        /// <summary>
        /// The sequence numbers are fixed literals, one for each source position. The renderer's
        /// diffing uses them to match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // With Deactivated true and RegisterButtonClass "primary", this gives
            // "home-card-button deactivated primary". With false and an empty class, it gives
            // "home-card-button" followed by two spaces.
            string buttonClass = "home-card-button " + (Deactivated ? "deactivated" : "") + " " + RegisterButtonClass;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card custom-card");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row w-100");
            builder.AddAttribute(5, CssScope);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-9 col-md-8 col-sm-12 text-left");
            builder.AddAttribute(8, CssScope);

            builder.OpenElement(9, "p");
            builder.AddAttribute(10, "class", "home-card-title");
            builder.AddAttribute(11, CssScope);
            builder.AddContent(12, Title);
            builder.CloseElement();

            builder.AddMarkupContent(13, "\n");

            builder.OpenElement(14, "p");
            builder.AddAttribute(15, "class", "home-card-description");
            builder.AddAttribute(16, CssScope);
            builder.AddContent(17, Description);
            builder.CloseElement();

            // Closes the text column, so the lock icon that follows sits beside that column inside
            // the row.
            builder.CloseElement();

            if (Deactivated)
            {
                builder.AddMarkupContent(18, "<img src=\"./img/home-lock.svg\" alt=\"Lock Icon\" class=\"deactivated-icon\" " + CssScope + ">");
            }

            // Closes the row, so the button column opened below sits next to the row within the
            // card, not inside it.
            builder.CloseElement();

            builder.AddMarkupContent(19, "\n");

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col align-self-end d-flex flex-column position-relative");
            builder.AddAttribute(22, CssScope);

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "mt-auto");
            builder.AddAttribute(25, CssScope);

            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "class", buttonClass);
            // Wraps the parameterless ButtonClickHandler as a MouseEventArgs handler bound to this
            // component, dropping the mouse details.
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ButtonClickHandler));
            builder.AddAttribute(29, CssScope);
            builder.AddContent(30, Label);
            builder.CloseElement();

            // Closes, in order, the mt-auto wrapper, the button column and the outer card.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
