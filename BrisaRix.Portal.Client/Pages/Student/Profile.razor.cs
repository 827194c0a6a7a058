/*
 * Builds the student profile page from child section components inside an AuthorizeView, with a
 * localized login prompt for users who are not authorized. On initialization it sets the shared
 * breadcrumb name and URL. The one action the page owns is the PDF export: ExportProfileAsync
 * downloads the profile report as bytes and hands them to a JavaScript function. It reaches the
 * ProfileInformation component as that component's ExportProfile delegate.
 */
using System.Net.Http.Json;

using BrisaRix.Portal.Client.Components.Profile;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Responses.UserController;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Client.Pages.Student;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/student-profile")]
public class Profile : ComponentBase
{
        [Inject]
        private HttpClient HttpClient { get; init; }

        [Inject]
        private IJSRuntime JSRuntime { get; init; }

        [Inject]
        private IStringLocalizer<Profile> Localizer { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        protected override void OnInitialized()

        {

                // The breadcrumb service is shared between pages; each page that sets these two
                // properties replaces the previous values.
                BreadcrumbService.PageName = Localizer["Profile"];

                BreadcrumbService.PageUrl = "/student-profile";

        }

        async Task ExportProfileAsync()
        {
                // The whole response body is read into one byte array from the report route in the
                // shared routing constants.
                byte[] documentBytes = await (await HttpClient.GetAsync(BrisaRix.Portal.Shared.Routing.ApiRouting.ReportControllerRoutes.GetUserProfile)).Content.ReadAsByteArrayAsync();
                // The bytes go through JS interop to a function named "openPdfInNewTab", which
                // must exist in the page's scripts; no value comes back.
                await JSRuntime.InvokeVoidAsync("openPdfInNewTab", documentBytes.ToArray());
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
                builder.OpenComponent<AuthorizeView>(0);
                builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(_ => RenderProfileContent));
                // Sequence 30 for the NotAuthorized fragment sits above the 2–29 range used by
                // RenderProfileContent, and RenderLoginRequired continues from 31.
                builder.AddAttribute(30, "NotAuthorized", (RenderFragment<AuthenticationState>)(_ => RenderLoginRequired));
                builder.CloseComponent();
        }

        private void RenderProfileContent(RenderTreeBuilder builder)
        {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "row");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "mb-5 mt-3 container portal-container");

                builder.OpenComponent<ProfileInformation>(6);
                // The export method is passed as a Func<Task> parameter; within this page, this
                // delegate is the only path to it.
                builder.AddComponentParameter(7, "ExportProfile", new Func<Task>(ExportProfileAsync));
                builder.CloseComponent();

                builder.OpenComponent<GeneralInformation>(9);
                builder.CloseComponent();

                builder.OpenComponent<ExperienceSection>(11);
                builder.CloseComponent();

                builder.OpenComponent<CertificationSection>(13);
                builder.CloseComponent();

                // Each call uses three sequence numbers. Starting at 15 gives 15, 16 and 17;
                // starting at 19 gives 19, 20 and 21. The two skill sections and the badge section
                // at 23 therefore never share a sequence.
                RenderSkillSection(builder, 15, SkillTypes.HardSkillId, Localizer[SkillTypes.Hard].Value);
                RenderSkillSection(builder, 19, SkillTypes.SoftSkillId, Localizer[SkillTypes.Soft].Value);

                builder.OpenComponent<BadgeSection>(23);
                builder.CloseComponent();

                builder.OpenElement(25, "h2");
                builder.AddAttribute(26, "class", "mt-4 column__titles");
                builder.AddContent(27, Localizer["Completed courses"].Value);
                builder.CloseElement();

                // Raw markup for an empty row and a horizontal rule follows the completed-courses
                // heading.
                builder.AddMarkupContent(28, "<div class=\"row\"></div>\n<hr>");

                builder.OpenComponent<SubscriptionInformation>(29);
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
        }

        /// <summary>
        /// The caller must reserve sequence, sequence+1 and sequence+2 for the component and its
        /// two parameters.
        /// </summary>
        private static void RenderSkillSection(RenderTreeBuilder builder, int sequence, int skillType, string skillTypeName)
        {
                builder.OpenComponent<SkillSection>(sequence);
                builder.AddComponentParameter(sequence + 1, "SkillType", skillType);
                builder.AddComponentParameter(sequence + 2, "SkillTypeName", skillTypeName);
                builder.CloseComponent();
        }

        private void RenderLoginRequired(RenderTreeBuilder builder)
        {
                builder.OpenElement(31, "h5");
                builder.AddAttribute(32, "class", "main__text__color");
                builder.AddContent(33, Localizer["Login to see this page"].Value);
                builder.CloseElement();
        }
}
