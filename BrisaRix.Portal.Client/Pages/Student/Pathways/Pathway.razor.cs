/*
 * Shows a signed-in student, inside the student layout, the courses of the program named by the
 * programUuid route segment. Whenever parameters are set, it points the breadcrumb at the pathways
 * list and loads the current page of courses through the base class. Pager clicks store the new
 * page number and load that page.
 */
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels.Courses;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Radzen;

namespace BrisaRix.Portal.Client.Pages.Student.Pathways;

[Layout(typeof(StudentLayout))]
[Authorize]
[Route("/pathways/{programUuid}")]
public partial class Pathway : ProgramPageBase
{
    [Parameter] public string UserSubject { get; set; } = string.Empty;

    [Inject] IStringLocalizer<Pathway> Localizer { get; init; } = null!;
    [Inject] IBreadcrumbService BreadcrumbService { get; set; } = null!;

    /// <summary>
    /// Rebuilt on every read, wrapping each loaded course in a view model; nothing is cached.
    /// </summary>
    private IEnumerable<PortalCoursesViewModel> PaginatedCourses => ProgramCourses.Courses.Select(course => new PortalCoursesViewModel(course));

    private int _pageSize { get; set; } = 6;

    private int _currentPage = 1;

    protected override async Task OnParametersSetAsync()
    {
        BreadcrumbService.PageName = Localizer["Pathways"];
        BreadcrumbService.PageUrl = "/pathways";

        // Both branches load the current page; the second also clamps it and re-renders.
        if (ProgramCourses == null || !ProgramCourses.Courses.Any())
        {
            await LoadProgramCoursesAsync(_currentPage);
        }
        else
        {
            await LoadCoursesAsync(_currentPage);
        }
    }

    private async Task LoadCoursesAsync(int pageIndex)
    {
        if (pageIndex < 1)
        {
            pageIndex = 1;
        }

        await LoadProgramCoursesAsync(pageIndex);

        StateHasChanged();
    }

    private async Task OnPageChanged(PagerEventArgs args)
    {
        // The pager counts from zero while loads count from one, so index 0 becomes page 1.
        _currentPage = args.PageIndex + 1;
        await LoadCoursesAsync(_currentPage);
    }
}
