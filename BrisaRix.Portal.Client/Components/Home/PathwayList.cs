/*
 * Shows a list of pathways loaded through a delegate the parent supplies, and hands the result to
 * ProgramsList along with a template for each card, a loading skeleton and an empty-state
 * fragment. OnInitializedAsync calls the delegate once and stores the response in a field that
 * BuildRenderTree reads. Until that call completes, the field holds ResponseOfGetPrograms.Empty.
 * Optional learning filters render above the list inside a MainContainer. A parent can replace the
 * default empty message with its own fragment.
 */
using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPrograms;

namespace BrisaRix.Portal.Client.Components.Home;

public class PathwayList : ComponentBase
{
    [Inject] private IStringLocalizer<PathwayList> Localizer { get; set; } = default!;

    /// <summary>
    /// The default returns the Empty response without any request, so a PathwayList with no loader
    /// passes Empty to ProgramsList.
    /// </summary>
    [Parameter]
    public Func<Task<ResponseOfGetPrograms>> LoadPathwaysAsync { get; set; } = () => Task.FromResult(ResponseOfGetPrograms.Empty);

    [Parameter]
    public RenderFragment? EmptyPathwayListRenderFragment { get; set; }
    
    [Parameter]
    public RenderFragment? LearningFiltersRenderFragment { get; set; }

    /// <summary>
    /// Only GetPathwaysAsync replaces this value, so later parameter changes, including a new
    /// loader delegate, do not reload the list.
    /// </summary>
    private ResponseOfGetPrograms _responseOfGetPathways = ResponseOfGetPrograms.Empty;

    protected override async Task OnInitializedAsync()
    {
        // Set before the await so that the first render, which happens when the loader yields,
        // reads Empty rather than stale data.
        _responseOfGetPathways = ResponseOfGetPrograms.Empty;
        await GetPathwaysAsync();
    }
    
    private async Task GetPathwaysAsync()
    {
        // If the delegate throws, the exception leaves OnInitializedAsync and the field keeps
        // Empty.
        _responseOfGetPathways = await LoadPathwaysAsync();
        // Renders with the loaded response right away; the component lifecycle also renders once
        // OnInitializedAsync completes.
        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // When no filters are given, the MainContainer is skipped too, so no empty wrapper appears
        // above the list.
        if (LearningFiltersRenderFragment is not null)
        {
            __builder.OpenComponent<MainContainer>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(2, LearningFiltersRenderFragment);
            }));
            __builder.CloseComponent();
        }
        __builder.OpenComponent<ProgramsList>(3);
        __builder.AddComponentParameter(4, "ProgramResponse", _responseOfGetPathways);
        __builder.AddComponentParameter(5, "IsPathways", true);
        // ProgramsList calls this template with each program; each card links to the route built
        // by ClientRouting.PathwaysUuid from that program's Uuid.
        __builder.AddComponentParameter(6, "ProgramCardRenderFragment", (RenderFragment<ResponseOfGetPrograms.Program>)((program) => __builder2 =>
        {
            __builder2.OpenComponent<ProgramCard>(7);
            __builder2.AddComponentParameter(8, "Program", program);
            __builder2.AddComponentParameter(9, "ShowEstimatedYearlySalary", true);
            __builder2.AddComponentParameter(10, "ShowSubtitle", true);
            __builder2.AddComponentParameter(11, "ProgramUrlProvider", (Func<ResponseOfGetPrograms.Program, string>)(programModel => ClientRouting.PathwaysUuid(programModel.Uuid)));
            __builder2.CloseComponent();
        }));
        // Placeholder card shape that ProgramsList can show in place of real cards: a 20vh image
        // block, two title bars at 85% and 70%, and three text bars at 100%, 90% and 75%.
        __builder.AddAttribute(12, "SkeletonTemplateCardFragment", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(13, "div");
            __builder2.AddAttribute(14, "class", "w-100 flex-1");
            __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Layout.SkeletonFigure>(15);
            __builder2.AddComponentParameter(16, "HeightCss", "20vh");
            __builder2.AddComponentParameter(17, "WidthCss", "100%");
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(18, "\n        ");
            __builder2.OpenElement(19, "div");
            __builder2.AddAttribute(20, "class", "w-100 p-3 flex-1 d-flex flex-column justify-content-between");
            __builder2.OpenElement(21, "div");
            __builder2.AddAttribute(22, "class", "mb-3");
            __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Layout.SkeletonFigure>(23);
            __builder2.AddComponentParameter(24, "HeightCss", "1.25rem");
            __builder2.AddComponentParameter(25, "WidthCss", "85%");
            __builder2.AddComponentParameter(26, "AdditionalClasses", "mb-1");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(27, "\n                ");
            __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Layout.SkeletonFigure>(28);
            __builder2.AddComponentParameter(29, "HeightCss", ".8rem");
            __builder2.AddComponentParameter(30, "WidthCss", "70%");
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(31, "\n            ");
            __builder2.OpenElement(32, "div");
            __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Layout.SkeletonFigure>(33);
            __builder2.AddComponentParameter(34, "HeightCss", ".75rem");
            __builder2.AddComponentParameter(35, "WidthCss", "100%");
            __builder2.AddComponentParameter(36, "AdditionalClasses", "mb-1");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(37, "\n                ");
            __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Layout.SkeletonFigure>(38);
            __builder2.AddComponentParameter(39, "HeightCss", ".75rem");
            __builder2.AddComponentParameter(40, "WidthCss", "90%");
            __builder2.AddComponentParameter(41, "AdditionalClasses", "mb-1");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(42, "\n                ");
            __builder2.OpenComponent<BrisaRix.Portal.Client.Components.Layout.SkeletonFigure>(43);
            __builder2.AddComponentParameter(44, "HeightCss", ".75rem");
            __builder2.AddComponentParameter(45, "WidthCss", "75%");
            __builder2.AddComponentParameter(46, "AdditionalClasses", "mb-1");
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        // Uses the parent's fragment when one is given; otherwise it falls back to NoItems with a
        // localized message and a link to /home.
        __builder.AddAttribute(47, "EmptyProgramListRenderFragment", (RenderFragment)(__builder2 =>
        {
            if (EmptyPathwayListRenderFragment is null)
            {
                __builder2.OpenComponent<NoItems>(48);
                // The cast turns the LocalizedString into plain text, because NoItems receives
                // Message as a string.
                __builder2.AddComponentParameter(49, "Message", (string)Localizer["No pathways available"]);
                __builder2.AddComponentParameter(50, "Url", "/home");
                __builder2.CloseComponent();
            }
            else
            {
                __builder2.AddContent(51, EmptyPathwayListRenderFragment);
            }
        }));
        __builder.CloseComponent();
    }
}
