/*
 * Builds the student AI job search page by hand in the render tree: a hero banner, a premium plans
 * dialog, a subscription blurb, six feature cards, a premium plan pitch, three benefit cards and a
 * footer call to action. On initialization it sets the breadcrumb and, for users with the premium
 * student role, posts an empty JSON body to a user-controller route. BuildRenderTree opens two
 * wrapper divs, calls each Render helper in page order, then closes both, so every helper must
 * leave the builder at the nesting depth it found. Sequence numbers are fixed constants spread
 * across the helpers and must stay unique and ascending in page order so Blazor's diffing can
 * match frames. RenderPremiumDialog captures the dialog into a field, and a button that
 * RenderFooter renders opens it.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student.AITools
{
    /// <summary>
    /// The page is served at /ai-job-search inside the student layout; OnInitializedAsync repeats
    /// this path as the breadcrumb URL, so both must change together.
    /// </summary>
    [Layout(typeof(StudentLayout))]
    [Route("/ai-job-search")]
    public class AITools : ComponentBase
    {
        /// <summary>
        /// Valueless attribute put on every element this component opens; the raw markup strings in
        /// CursorIconMarkup, RenderBenefitsSection and RenderFooter carry the same token by hand,
        /// so changing it means editing those strings too.
        /// </summary>
        private const string ScopeId = "b-szwwbbkehk";

        /// <summary>
        /// Added with AddMarkupContent, so the SVG is inserted as raw HTML rather than encoded
        /// text; both footer buttons, Pro and non-Pro, append it after their label.
        /// </summary>
        private const string CursorIconMarkup =
            "<svg class=\"cursor\" xmlns=\"http://www.w3.org/2000/svg\" width=\"52\" height=\"73\" viewBox=\"0 0 52 73\" fill=\"none\" b-szwwbbkehk>" +
            "<path d=\"M28.3808 73L15.1755 44.53L0.0576172 65.7V0L51.0576 40.15H25.1933L38.3076 68.3463L28.3808 73Z\" fill=\"white\" b-szwwbbkehk></path></svg>";

        /// <summary>
        /// Assigned by the reference capture in RenderPremiumDialog, which renders the dialog only
        /// for authenticated users, and read by the footer's non-Pro button to open it.
        /// </summary>
        private PremiumPlansDialogBox _becomePremiumDialogBoxRef = null!;
        /// <summary>
        /// Supplies the AIJobSearch and AIToolsVideo URLs used as link targets in the hero and
        /// footer.
        /// </summary>
        [Inject] private IConfigurationSettingsProvider Settings { get; set; } = null!;
        /// <summary>
        /// Used only for the premium-user POST in OnInitializedAsync.
        /// </summary>
        [Inject] private HttpClient HttpClient { get; init; } = null!;
        /// <summary>
        /// Decides whether the premium-user POST is sent.
        /// </summary>
        [Inject] private IUserAuthHelper UserAuthHelper { get; init; } = null!;
        [Inject] private IStringLocalizer<AITools> Localizer { get; set; } = null!;
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; } = null!;
        /// <summary>
        /// Used by the hero's non-Pro button to move to the home page's upgrade tab.
        /// </summary>
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;


        // Fetch localized strings
        private List<string> aiToolsBenefits =>
        [
            Localizer["Use AI to create interview winning resumes and cover letters."],
            Localizer["Evaluate your skills against job requirements and highlights areas for improvement."],
            Localizer["Use AI to fill out job applications quickly and accurately."],
        ];

        /// <summary>
        /// Both fields are assigned at the end of OnInitializedAsync, after the optional POST has
        /// completed.
        /// </summary>
        private string AiSectionTitle = null!;
        private string AiSectionText = null!;

        /// <summary>
        /// The breadcrumb is set before the first await, so its values are already in place when
        /// Blazor renders while the POST is still pending. If the POST throws, for example on a
        /// network failure, the exception leaves this method and the two section fields are never
        /// assigned; a non-success status code does not throw.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.PageName = Localizer["AI Job Search"];
            BreadcrumbService.PageUrl = "/ai-job-search";
            if (UserAuthHelper.HasValidRole(UserRoles.StudentWithPremium))
            {
                // Runs on each initialization of the page for premium students, so every visit
                // sends the request again; the anonymous object serializes to {}.
                var postResult = await HttpClient.PostAsJsonAsync(ApiRouting.UserControllerRoutes.PostPremiumUserToAIEngine(), new { });
            }

            AiSectionTitle = Localizer["Looking for a job, shouldn’t feel like one"];
            AiSectionText = Localizer["With our Premium subscription, you'll get full-pass to our vanguardist AI powered job finder."];
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new list and looks up every string again; list
        /// order is card order on the page, and each LocalizedString converts implicitly to string.
        /// </summary>
        private List<AIToolsFunction> functions =>
        [
            new AIToolsFunction
            {
                // Icon paths are relative, so the browser resolves them against the page's base
                // address.
                Title = Localizer["AI Resume Builder"],
                Description = Localizer["Create your best resume ever with our All-in-one AI Builder, Reviewer, and Optimizer."],
                IconPath = "./img/career/ai-resume-icon.svg"
            },
            new AIToolsFunction
            {
                Title = Localizer["Automated Job Tracking"],
                Description = Localizer["Track and manage your job search all in one place. Amazing results."],
                IconPath = "./img/career/job-tracker-icon.svg"
            },
            new AIToolsFunction
            {
                Title = Localizer["Optimized LinkedIn Profile"],
                Description = Localizer["Improve your LinkedIn Profile Views by 2.5X with our self-guided tool!"],
                IconPath = "./img/career/linkedIn-icon.svg"
            },
            new AIToolsFunction
            {
                Title = Localizer["Kanban Board"],
                Description = Localizer["Keep track of all your jobs, opportunities, applications, notes, and contacts in one single dashboard."],
                IconPath = "./img/career/kanban-board-icon.svg"
            },
            new AIToolsFunction
            {
                Title = Localizer["Skill Insights"],
                Description = Localizer["Your copilot saves you time and effort in optimizing the findings on your evolution."],
                IconPath = "./img/career/skill-icon.svg"
            },
            new AIToolsFunction
            {
                Title = Localizer["AI Elevator Pitch"],
                Description = Localizer["Learn to 'Sell' yourself with the best AI powered Elevator Pitch builder on the market."],
                IconPath = "./img/career/ai-elevator-icon.svg"
            }
        ];

        /// <summary>
        /// Replaces markup-generated rendering with direct builder calls. Sequence numbers run from
        /// 0 up through the helpers: the root div takes 0 and 1 through OpenScoped, so RenderHero
        /// starts at 2. The whitespace markup frames between sections only keep spacing between
        /// inline content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 0, "div");
            RenderHero(builder);
            builder.AddMarkupContent(40, "\n    ");
            RenderPremiumDialog(builder);
            builder.AddMarkupContent(45, "\n    ");
            // Takes 46, 47 and 48, which is why RenderSubscriptionSection starts at 49; this
            // wrapper and the root div are closed by the two final CloseElement calls.
            OpenScoped(builder, 46, "div", "d-flex justify-content-center flex-column m-inline-center");
            RenderSubscriptionSection(builder);
            builder.AddMarkupContent(59, "\n\n\n        ");
            RenderFunctionCards(builder);
            builder.AddMarkupContent(89, "\n        ");
            RenderPremiumPlanSection(builder);
            builder.AddMarkupContent(111, "\n\n        ");
            RenderBenefitsSection(builder);
            builder.AddMarkupContent(143, "\n\n        ");
            RenderFooter(builder);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Opens an element and adds the scope token; it consumes sequence and sequence + 1, so the
        /// next frame must start at least two higher, as 52 then 54 in RenderSubscriptionSection.
        /// The caller must close the element.
        /// </summary>
        private static void OpenScoped(RenderTreeBuilder builder, int sequence, string elementName)
        {
            builder.OpenElement(sequence, elementName);
            builder.AddAttribute(sequence + 1, ScopeId);
        }

        /// <summary>
        /// Consumes three numbers: class at sequence + 1, scope token at sequence + 2. For example,
        /// 2 uses 2, 3 and 4, so the next div opens at 5.
        /// </summary>
        private static void OpenScoped(RenderTreeBuilder builder, int sequence, string elementName, string cssClass)
        {
            builder.OpenElement(sequence, elementName);
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, ScopeId);
        }

        /// <summary>
        /// Opens four nested divs at 2, 5, 8 and 16; the heading and links are closed inline, and
        /// the four closing calls at the end unwind banner-buttons, hero-content, hero-section and
        /// hero-father in that order.
        /// </summary>
        private void RenderHero(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 2, "div", "hero-father align-self-center mw_65");
            OpenScoped(builder, 5, "div", "hero-section");
            OpenScoped(builder, 8, "div", "hero-content");

            OpenScoped(builder, 11, "h1", "m-inline-text");
            builder.AddContent(14, Localizer["Accelerate Your Job Search With our A.I. Powered features"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(15, "\n                ");

            OpenScoped(builder, 16, "div", "banner-buttons");
            // Users in the Pro role get a link to the AI job search URL in the same tab; everyone
            // else gets an upgrade button.
            builder.OpenComponent<AuthorizeView>(19);
            builder.AddComponentParameter(20, "Roles", "Pro");
            // Each fragment writes into its own builder, so numbers 22 to 26 only need to be
            // unique inside the fragment, though they continue the outer series.
            builder.AddAttribute(21, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(22, "a");
                content.AddAttribute(23, "href", Settings.AIJobSearch);
                content.AddAttribute(24, "class", "cta-button");
                content.AddAttribute(25, ScopeId);
                content.AddContent(26, Localizer["Get Started Today"].Value);
                content.CloseElement();
            }));
            builder.AddAttribute(27, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(28, "button");
                // With this as the receiver, Blazor re-renders this component after the handler
                // runs.
                content.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => NavigationManager.NavigateTo(ClientRouting.HomeWithUpgradeTabRoute)));
                content.AddAttribute(30, "class", "cta-button");
                content.AddAttribute(31, ScopeId);
                content.AddContent(32, Localizer["Upgrade to premium now"].Value);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(33, "\n                    ");

            // Shown to every user, outside the AuthorizeView, and opens the tutorial video in a
            // new tab.
            builder.OpenElement(34, "a");
            builder.AddAttribute(35, "href", Settings.AIToolsVideo);
            builder.AddAttribute(36, "target", "_blank");
            builder.AddAttribute(37, "class", "cta-button second-button");
            builder.AddAttribute(38, ScopeId);
            builder.AddContent(39, Localizer["Watch Tutorial"].Value);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderPremiumDialog(RenderTreeBuilder builder)
        {
            // No Roles parameter is given, so any authenticated user gets the dialog, whatever
            // role they hold.
            builder.OpenComponent<AuthorizeView>(41);
            builder.AddAttribute(42, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenComponent<PremiumPlansDialogBox>(43);
                // The capture runs after the dialog renders and again whenever the instance
                // changes, overwriting the field; the cast is needed because the callback receives
                // an object.
                content.AddComponentReferenceCapture(44, value => _becomePremiumDialogBoxRef = (PremiumPlansDialogBox)value);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Looks up the same two strings that OnInitializedAsync stores in AiSectionTitle and
        /// AiSectionText.
        /// </summary>
        private void RenderSubscriptionSection(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 49, "div", "subscription-section");

            OpenScoped(builder, 52, "h2");
            builder.AddContent(54, Localizer["Looking for a job, shouldn’t feel like one"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(55, "\n            ");

            OpenScoped(builder, 56, "p");
            builder.AddContent(58, Localizer["With our Premium subscription, you'll get full-pass to our vanguardist AI powered job finder."].Value);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Every card reuses numbers 66 to 88, since numbers mark source position, not instance;
        /// with no keys, the diff matches cards by index, so reordering functions updates cards in
        /// place.
        /// </summary>
        private void RenderFunctionCards(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 60, "div", "functions-cards");
            OpenScoped(builder, 63, "div", "row justify-content-center");

            // Reading functions here builds its six-item list once per render.
            foreach (var function in functions)
            {
                OpenScoped(builder, 66, "div", "card-div col-lg-4 mb-4 col-md-4 col-sm-6");
                OpenScoped(builder, 69, "div", "card");

                OpenScoped(builder, 72, "div", "icon");
                builder.OpenElement(75, "img");
                builder.AddAttribute(76, "src", function.IconPath);
                builder.AddAttribute(77, "class", "icon");
                builder.AddAttribute(78, ScopeId);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(79, "\n                            ");

                OpenScoped(builder, 80, "h3", "title");
                builder.AddContent(83, function.Title);
                builder.CloseElement();
                builder.AddMarkupContent(84, "\n                            ");

                OpenScoped(builder, 85, "p", "description");
                builder.AddContent(88, function.Description);
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The sentence is assembled from separate localized pieces around a highlighted span, so
        /// translations can't reorder the pieces; the ", " between them is literal and not
        /// localized.
        /// </summary>
        private void RenderPremiumPlanSection(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 90, "div", "section");

            OpenScoped(builder, 93, "p", "content");
            builder.AddContent(96, Localizer["Get access to exclusive content and advanced training with our"].Value);
            builder.AddMarkupContent(97, "\n                ");
            OpenScoped(builder, 98, "span", "highlight");
            builder.AddContent(101, Localizer["Premium Plan"].Value);
            builder.CloseElement();
            builder.AddContent(102, ", ");
            builder.AddContent(103, Localizer["designed to keep you ahead in cybersecurity."].Value);
            builder.AddMarkupContent(104, "\n                ");
            builder.AddContent(105, Localizer["Plus, take benefit from our AI optimized job finder, helping you from resume building, all the way to practicing for interviews."].Value);
            builder.CloseElement();
            builder.AddMarkupContent(106, "\n            ");

            OpenScoped(builder, 107, "h2", "headline");
            builder.AddContent(110, Localizer["Master cybersecurity and land your dream job effortlessly."].Value);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// A heading paragraph mixes localized text with raw markup, then three benefit cards
        /// follow, one per entry in aiToolsBenefits.
        /// </summary>
        private void RenderBenefitsSection(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 112, "div", "section");

            OpenScoped(builder, 115, "p", "benefits");
            builder.AddContent(118, Localizer["Benefits of using"].Value);
            builder.AddMarkupContent(119, "\n                ");
            // Raw markup is inserted unencoded and not localized, and it carries the scope token
            // written out by hand.
            builder.AddMarkupContent(120, "<span class=\"brand-highlight\" b-szwwbbkehk>Brightpath</span> +\n                ");
            OpenScoped(builder, 121, "span", "ai-highlight");
            builder.AddContent(124, Localizer["Artificial Intelligence"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(125, "\n            ");

            OpenScoped(builder, 126, "div", "benefits-cards");
            OpenScoped(builder, 129, "div", "row justify-content-center");

            foreach (var benefit in aiToolsBenefits)
            {
                OpenScoped(builder, 132, "div", "card-div col-lg-4 mb-4 col-md-4 col-sm-6");
                OpenScoped(builder, 135, "div", "card");

                OpenScoped(builder, 138, "p", "description");
                builder.AddContent(141, benefit);
                builder.CloseElement();
                // Appended raw after each description, inside the card, so every card ends with
                // its own divider.
                builder.AddMarkupContent(142, "\n                                <div class=\"red-line\" b-szwwbbkehk></div>");

                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes the row and benefits-cards divs, then the section opened at 112.
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders the closing heading and a call-to-action button whose behavior depends on the
        /// Pro role, then closes its own section; BuildRenderTree closes the wrappers after this
        /// returns.
        /// </summary>
        private void RenderFooter(RenderTreeBuilder builder)
        {
            OpenScoped(builder, 144, "div", "section section-footer position-relative p-5 mb-5");

            OpenScoped(builder, 147, "h1");
            builder.AddContent(149, Localizer["Get Hired"].Value);
            builder.AddContent(150, " ");
            // The emphasized figure is raw markup and stays the same in every language.
            builder.AddMarkupContent(151, "<span class=\"emphasis\" b-szwwbbkehk>3X</span> ");
            builder.AddContent(152, Localizer["Faster"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(153, "\n            ");

            builder.OpenComponent<AuthorizeView>(154);
            builder.AddComponentParameter(155, "Roles", "Pro");
            builder.AddAttribute(156, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                // Unlike the hero link, this one opens the AI job search URL in a new tab.
                content.OpenElement(157, "a");
                content.AddAttribute(158, "href", Settings.AIJobSearch);
                content.AddAttribute(159, "class", "cta-button");
                content.AddAttribute(160, "target", "_blank");
                content.AddAttribute(161, ScopeId);
                content.AddContent(162, Localizer["Start Now"].Value);
                content.AddMarkupContent(163, "\n                        ");
                content.AddMarkupContent(164, CursorIconMarkup);
                content.CloseElement();
            }));
            builder.AddAttribute(165, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(166, "button");
                // Returning ShowAsync's task lets the callback await it before re-rendering; it
                // needs _becomePremiumDialogBoxRef to have been captured by RenderPremiumDialog.
                content.AddAttribute(167, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => _becomePremiumDialogBoxRef.ShowAsync()));
                content.AddAttribute(168, "class", "cta-button");
                content.AddAttribute(169, ScopeId);
                content.AddContent(170, Localizer["Get started"].Value);
                content.AddMarkupContent(171, "\n                        ");
                content.AddMarkupContent(172, CursorIconMarkup);
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
