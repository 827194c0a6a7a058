/*
 * Loads the tasks and subtasks of the course named by the route's CourseId when the page
 * initialises, wraps the response in a view model, and rebuilds the breadcrumb trail. The trail
 * begins with one unlocalized entry, which is replaced after the request finishes by three
 * entries: localized "Learn", localized "Courses" linking to /pathways, and the course name.
 */
using System.Net.Http.Json;

using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Shared.Extensions;
using BrisaRix.Portal.Shared.Responses.CoursesController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student.Courses;

[Authorize]
[Layout(typeof(Shared.Layouts.StudentLayout))]
[Route("/additionalCourses/{CourseId:int}")]
public partial class AdditionalCourse
{
    [Inject] private HttpClient HttpClient { get; init; } = default!;

    private CourseTasksViewModel _viewModel = CourseTasksViewModel.Empty;
    [Inject] private IStringLocalizer<AdditionalCourse> Localizer { get; set; } = default!;

    [Parameter]
    public int CourseId { get; set; }

    private readonly List<MenuBreadcrumbViewModel> _menuItems = [
        new MenuBreadcrumbViewModel("Learn", null)
    ];

    protected override async Task OnInitializedAsync()
    {
        ResponseOfGetCourseTasks? responseOfGetCourse = await HttpClient
            .GetFromJsonAsync<ResponseOfGetCourseTasks>(CourseControllerRoutes.GetTasksAndSubTasksByCourseId(CourseId));

        _viewModel = new(responseOfGetCourse);

        // Clearing first drops the initial entry, so the trail does not show "Learn" twice.
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Learn"], null));
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Courses"], "/pathways"));
        // The course name goes through StripHtml before it is used as breadcrumb text.
        _menuItems.Add(new MenuBreadcrumbViewModel(_viewModel.CourseName.StripHtml(), null));
    }
}
