/*
 * Shows a pricing line and, for users outside the paid roles, a grid of benefit cards.
 * OnInitializedAsync loads the subscription prices once. Until that list has entries, the price
 * area renders a skeleton bar; after that, AuthorizeView picks the Premium price or the standard
 * one. Each localized benefit is passed to its own TranslucentRedCard, and a second AuthorizeView
 * shows those cards only when the user is in none of the listed roles.
 */
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Client.Components.StandardBenefits;

public class StandardBenefits : ComponentBase
{
    private const string CssScope = "b-3x5en8bpvr";

    [Inject]
    protected IStringLocalizer<StandardBenefits> Localizer { get; set; } = null!;

    [Inject]
    protected IPortalStripeClientService PortalStripeService { get; init; } = null!;

    [Inject]
    private IUserAuthHelper UserAuthHelper { get; init; } = null!;

    /// <summary>
    /// The fetch runs once per component instance. Blazor renders before the awaited call completes
    /// and again after it, which is why the render path has to handle an empty price list.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        SubscriptionPricesAndFreeTrialInDays = await PortalStripeService.GetSubscriptionDetailsAsync();
    }

    /// <summary>
    /// This is expression-bodied, so the list and its localized strings are rebuilt on every
    /// access, which happens each time the cards render.
    /// </summary>
    private List<StandardBenefitsInformation> benefitsInformation => [
        new StandardBenefitsInformation {
            Title =  Localizer["Full Access to ALL courses"],
            Description = Localizer["Tons of solid, high-quality information and knowledge that you can rely on to help you build a successful career."]
        },
        new StandardBenefitsInformation {
            Title =  Localizer["Full Access to ALL Recordings"],
            Description = Localizer["Missed a live class? No problem, with our Standard plan you can watch it again and again and again."]
        },
        new StandardBenefitsInformation {
            Title =  Localizer["Full Access to All CTF Challenges"],
            Description = Localizer["Test your skills! RalleMex's CTF is packed with games and challenges to help you practice your cybersecurity skills."]
        },
        new StandardBenefitsInformation {
            Title =  Localizer["Full Access to ALL Materials"],
            Description = Localizer["Documents and tools delivered on silver plate. Upgrade and get access to all the class materials that will help you succeed."]
        },
        new StandardBenefitsInformation {
            Title =  Localizer["Full Access to ALL Live Classes"],
            Description = Localizer["Get access to a variety of live online classes taught by industry experts. We cover everything from training to live conversations on industry-relevant topics."]
        },
        new StandardBenefitsInformation {
            Title = Localizer["Monthly Masterclass"],
            Description = Localizer["Only the cream of the crop. \r\nTop notch  presentations of the hottest topics on the cybersecurity niche."]
        }

    ];

    /// <summary>
    /// Starts as an empty list rather than null, so the first render shows the skeleton. Once
    /// filled, entry 0 is shown to non-Premium users and entry 1 to Premium users.
    /// </summary>
    protected List<ResponseOfGetPortalSubscriptionPrice> SubscriptionPricesAndFreeTrialInDays { get; private set; } = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "row");
        builder.AddAttribute(1, "class", "col-lg-12 col-md-12 col-sm-12 align-items-stretch section-container");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "p");
        builder.AddAttribute(4, "class", "standard-benefits-title");
        builder.AddAttribute(5, CssScope);
        builder.AddContent(6, Localizer["What you are missing on"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\n    ");

        builder.OpenElement(8, "p");
        builder.AddAttribute(9, "class", "standard-benefits-description");
        builder.AddAttribute(10, CssScope);
        // The lead-in wording depends on a Premium role check through UserAuthHelper. The amount
        // that follows is chosen separately by AuthorizeView.
        builder.AddContent(11, UserAuthHelper.HasValidRole(new[] { UserRoles.Premium })
            ? Localizer["For Just $"].Value
            : Localizer["For only $"].Value);

        // A null or empty list means no prices are available yet. A single skeleton line holds the
        // place of the amount inside the description paragraph.
        if (SubscriptionPricesAndFreeTrialInDays == null || SubscriptionPricesAndFreeTrialInDays.Count == 0)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row flex-column");
            builder.AddAttribute(14, CssScope);

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row align-self-center mw_75 pt-5");
            builder.AddAttribute(17, CssScope);

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "plan-pricing-skeleton");
            builder.AddAttribute(20, CssScope);

            builder.OpenComponent<SkeletonFigure>(21);
            builder.AddComponentParameter(22, "WidthCss", "100%");
            builder.AddComponentParameter(23, "HeightCss", ".8em");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            // Premium users see the second price entry and everyone else sees the first, so a
            // non-empty list needs at least two entries.
            builder.OpenComponent<AuthorizeView>(24);
            builder.AddComponentParameter(25, "Roles", " Premium");
            builder.AddAttribute(26, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.AddContent(27, SubscriptionPricesAndFreeTrialInDays[1].Amount);
            }));
            builder.AddAttribute(28, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.AddContent(29, SubscriptionPricesAndFreeTrialInDays[0].Amount);
            }));
            builder.CloseComponent();
        }

        // Closes the description paragraph opened above, so the price text or the skeleton sits
        // inside it.
        builder.CloseElement();
        // Adds whitespace markup between the description paragraph and the cards, which affects
        // inline spacing only.
        builder.AddMarkupContent(30, "\n    ");

        // Roles is a comma-separated list. Users in any of these roles get no content from this
        // view; only users outside all of them see the benefit cards.
        builder.OpenComponent<AuthorizeView>(31);
        builder.AddComponentParameter(32, "Roles", "Company, Premium, Elite, Pro");
        builder.AddAttribute(33, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
        {
            content.OpenElement(34, "div");
            content.AddAttribute(35, "class", "benefits-cards");
            content.AddAttribute(36, CssScope);

            content.OpenElement(37, "div");
            content.AddAttribute(38, "class", "row justify-content-center");
            content.AddAttribute(39, CssScope);

            // Each benefit becomes a column holding one TranslucentRedCard. Sequence numbers 40 to
            // 44 repeat for each item, which Blazor's diff allows for siblings produced in a loop.
            foreach (var benefit in benefitsInformation)
            {
                content.OpenElement(40, "div");
                content.AddAttribute(41, "class", "col-lg-4 col-md-4 col-sm-6 mb-4 d-flex align-items-stretch");
                content.AddAttribute(42, CssScope);

                content.OpenComponent<TranslucentRedCard>(43);
                content.AddComponentParameter(44, "BenefitsInformation", benefit);
                content.CloseComponent();

                content.CloseElement();
            }

            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();

        // Closes the outer row element opened at the start of the render.
        builder.CloseElement();
    }
}
