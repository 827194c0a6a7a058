/*
 * Renders a promotional section with a header holding a title and description, followed by a grid
 * that has one BlueCard per AI tool entry. When Description is empty at initialization, it is
 * filled with a localized default. Each tool entry's title and description also come through the
 * localizer. BuildRenderTree reads the functions property, which builds a fresh list of six
 * entries each time it is read. Each entry is passed to a BlueCard as its AiToolInformation
 * parameter.
 */
using BrisaRix.Portal.Client.Pages.Student.AITools;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.AI;

public class AIFunctionSection : ComponentBase
{
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Empty by default so that OnInitialized can replace it with the localized promotional text.
    /// </summary>
    [Parameter] public string Description { get; set; } = string.Empty;

    [Inject] private IStringLocalizer<AITools> Localizer { get; set; } = null!;
    
    /// <summary>
    /// Runs once, after the first parameters arrive. The default is therefore used only when the
    /// Description first supplied is null or empty.
    /// </summary>
    protected override void OnInitialized()
    {
        if (string.IsNullOrEmpty(Description))
        {
            Description = Localizer["With our Premium Subscription, you get full access to our latest and greatest AI job search engine."];
        }
    }
    
    /// <summary>
    /// Builds a new list of six entries on every get, so the localized texts are looked up again on
    /// each render and nothing is kept between renders.
    /// </summary>
    private List<AIToolsFunction> functions
    {
        get
        {
            return
            [
                new AIToolsFunction
                {
                    Title = Localizer["AI Resume Builder"],
                    Description = Localizer ["Create your best resume ever with our All-in-one AI Builder, Reviewer, and Optimizer."],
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
                    Title = Localizer["Kanban board"],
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
                    Title = Localizer["AI Elevator pitch"],
                    Description = Localizer["Learn to 'Sell' yourself with the best AI powered Elevator Pitch builder on the market."],
                    IconPath = "./img/career/ai-elevator-icon.svg"
                }
            ];
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The outer element carries the full-width column classes and wraps both the header block
        // and the card grid.
        builder.OpenElement(0, "row");
        builder.AddAttribute(1, "class", "col-lg-12 col-md-12 col-sm-12 align-items-stretch section-container");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "function-section");
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "AI-function-section-title");
        builder.AddContent(6, Title);
        builder.CloseElement();
        builder.OpenElement(7, "p");
        builder.AddAttribute(8, "class", "AI-function-section-description");
        builder.AddContent(9, Description);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "ai-card-grid");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "row justify-content-center");

        // Each entry becomes a column that holds one BlueCard. Sequence numbers 14 to 17 repeat on
        // every iteration, which is how Blazor expects frames emitted inside a loop to be
        // numbered.
        foreach (var toolFunction in functions)
        {
            builder.OpenElement(14, "div");
            // col-lg-4 and col-md-4 give three cards per row on medium and larger screens, and
            // col-sm-6 gives two on small ones. The six entries therefore fill two rows of three
            // or three rows of two.
            builder.AddAttribute(15, "class", "col-lg-4 col-md-4 col-sm-6 mb-4 d-flex align-items-stretch");
            builder.OpenComponent<BlueCard>(16);
            builder.AddComponentParameter(17, nameof(BlueCard.AiToolInformation), toolFunction);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
