/*
 * Wraps a subtask's name and HTML body as MarkupString for raw rendering and keeps its id and
 * order; the parameterless constructor, used for Empty, leaves Id and OrderNo at 0 and both markup
 * values at their defaults.
 */
using static BrisaRix.Portal.Shared.Responses.CoursesController.ResponseOfGetCourseTasks;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.ViewModels.Courses;

public class SubTasksViewModel
{
    public static readonly SubTasksViewModel Empty = new SubTasksViewModel();
    public int Id { get; }
    public MarkupString Name { get; }
    public int OrderNo { get; }
    public MarkupString HtmlContent { get; }

    public SubTasksViewModel()
    {
        
    }
    
    public SubTasksViewModel(SubTask subTaskResponse)
    {
        Id = subTaskResponse.Id;
        Name = new MarkupString(subTaskResponse.Name);
        HtmlContent = new MarkupString(subTaskResponse.HtmlContent);
        OrderNo = subTaskResponse.OrderNo;
    }
}
