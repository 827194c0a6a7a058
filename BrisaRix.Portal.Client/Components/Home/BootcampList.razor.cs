/*
 * Shows a list of bootcamp programs through ProgramsList, with optional filters above it. Each
 * time parameters are set, it resets the stored response to the empty one, awaits the
 * LoadBootcampsAsync delegate supplied by the parent and re-renders with the result.
 * BuildRenderTree passes that response to ProgramsList along with three templates: a program card,
 * a loading skeleton and an empty-list view.
 */
using System.Linq.Expressions;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Routing;
using ExternalCourseController = BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Radzen;

namespace BrisaRix.Portal.Client.Components.Home;

public class BootcampList : ComponentBase
{
    [Inject] private IStringLocalizer<BootcampList> Localizer { get; set; }
    
    /// <summary>
    /// Starts as the Empty response and is reset to it before every load.
    /// </summary>
    private ExternalCourseController.ResponseOfGetPrograms _responseOfGetBootcamps =
        ExternalCourseController.ResponseOfGetPrograms.Empty;

    /// <summary>
    /// The default returns Empty without any request, so a parent that sets no loader always gets
    /// an empty list.
    /// </summary>
    [Parameter] public Func<Task<ExternalCourseController.ResponseOfGetPrograms>> LoadBootcampsAsync { get; set; } = () =>
    {
        return Task.FromResult(ExternalCourseController.ResponseOfGetPrograms.Empty);
    };

    [Parameter] public RenderFragment EmptyBootcampListRenderFragment { get; set; }

    [Parameter] public RenderFragment LearningFiltersRenderFragment { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        // Clearing first means that if the loader yields, the render Blazor performs during the
        // await shows Empty rather than the previous results.
        _responseOfGetBootcamps = ExternalCourseController.ResponseOfGetPrograms.Empty;
        await GetBootcampsAsync();
    }

    private async Task GetBootcampsAsync()
    {
        // Runs on every parameter set, including parent re-renders that pass the same delegate, so
        // the loader is called again each time.
        _responseOfGetBootcamps = await LoadBootcampsAsync.Invoke();

        // Renders as soon as the result is stored, ahead of the lifecycle's own render after
        // OnParametersSetAsync returns.
        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The filter fragment is wrapped in MainContainer only when a caller provides one.
        if (LearningFiltersRenderFragment != null)
        {
            builder.OpenComponent<MainContainer>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(2, LearningFiltersRenderFragment);
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<ProgramsList>(3);
        builder.AddComponentParameter(4, "ProgramResponse", _responseOfGetBootcamps);
        builder.AddComponentParameter(5, "IsBootcamps", true);
        // Each ProgramCard gets a URL provider that turns the program's Uuid into a bootcamp route
        // through ClientRouting.
        builder.AddAttribute(6, "ProgramCardRenderFragment", (RenderFragment<ExternalCourseController.ResponseOfGetPrograms.Program>)(program => cardBuilder =>
        {
            cardBuilder.OpenComponent<ProgramCard>(7);
            cardBuilder.AddComponentParameter(8, "Program", program);
            cardBuilder.AddComponentParameter(9, "ShowSubtitle", true);
            cardBuilder.AddComponentParameter(10, "ProgramUrlProvider",
                new Func<ExternalCourseController.ResponseOfGetPrograms.Program, string>(programModel => ClientRouting.BootcampsUuid(programModel.Uuid)));
            cardBuilder.CloseComponent();
        }));
        // Same placeholder layout that BannerCarousel shows while loading: one tall figure, then
        // two shorter text-line figures.
        builder.AddAttribute(11, "SkeletonTemplateCardFragment", (RenderFragment)(skeletonBuilder =>
        {
            skeletonBuilder.OpenElement(12, "div");
            skeletonBuilder.AddAttribute(13, "class", "w-100 flex-1");
            skeletonBuilder.OpenComponent<SkeletonFigure>(14);
            skeletonBuilder.AddComponentParameter(15, "HeightCss", "20vh");
            skeletonBuilder.AddComponentParameter(16, "WidthCss", "100%");
            skeletonBuilder.CloseComponent();
            skeletonBuilder.CloseElement();

            skeletonBuilder.OpenElement(17, "div");
            skeletonBuilder.AddAttribute(18, "class", "w-100 p-3 flex-1 d-flex flex-column justify-content-between");
            skeletonBuilder.OpenElement(19, "div");
            skeletonBuilder.AddAttribute(20, "class", "mb-3");
            skeletonBuilder.OpenComponent<SkeletonFigure>(21);
            skeletonBuilder.AddComponentParameter(22, "HeightCss", "1.25rem");
            skeletonBuilder.AddComponentParameter(23, "WidthCss", "85%");
            skeletonBuilder.AddComponentParameter(24, "AdditionalClasses", "mb-1");
            skeletonBuilder.CloseComponent();
            skeletonBuilder.OpenComponent<SkeletonFigure>(25);
            skeletonBuilder.AddComponentParameter(26, "HeightCss", ".8rem");
            skeletonBuilder.AddComponentParameter(27, "WidthCss", "70%");
            skeletonBuilder.CloseComponent();
            skeletonBuilder.CloseElement();
            skeletonBuilder.CloseElement();
        }));
        builder.AddAttribute(28, "EmptyProgramListRenderFragment", (RenderFragment)(emptyBuilder =>
        {
            // Without a custom fragment, NoItems shows the localized "No bootcamps available" text
            // with a link to /home.
            if (EmptyBootcampListRenderFragment == null)
            {
                emptyBuilder.OpenComponent<NoItems>(29);
                emptyBuilder.AddComponentParameter(30, "Message", (string)Localizer["No bootcamps available"]);
                emptyBuilder.AddComponentParameter(31, "Url", "/home");
                emptyBuilder.CloseComponent();
                return;
            }
            emptyBuilder.AddContent(32, EmptyBootcampListRenderFragment);
        }));
        builder.CloseComponent();
    }
}
