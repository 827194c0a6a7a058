/*
 * Renders a course's tasks as a generic accordion in which each task's panel holds its markup
 * followed by a nested accordion of its subtasks. Both levels supply title and content templates
 * to the same `Accordion` component, and the inner level overrides the button and background
 * colours.
 */
using BrisaRix.Common.Components;
using BrisaRix.Portal.Client.ViewModels.Courses;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Courses
{
    public class TasksAccordion : ComponentBase
    {
        [Parameter]
        public List<CourseTasksViewModel.CourseTask> Tasks { get; set; } = new();        

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Outer accordion with a fixed element id; placing two of these components on one page
            // would give both the same id.
            builder.OpenComponent<Accordion<CourseTasksViewModel.CourseTask>>(0);
            builder.AddComponentParameter(1, "AccordionElementId", "accordionTasks");
            builder.AddComponentParameter(2, "Items", Tasks);
            builder.AddComponentParameter(3, "TitleTemplate", (RenderFragment<CourseTasksViewModel.CourseTask>)(task => headerBuilder =>
            {
                // Task titles are added as plain text content.
                headerBuilder.AddContent(4, task.Name);
            }));
            builder.AddComponentParameter(5, "ContentTemplate", (RenderFragment<CourseTasksViewModel.CourseTask>)(task => bodyBuilder =>
            {
                bodyBuilder.AddContent(6, task.HtmlMarkup);
                bodyBuilder.OpenComponent<Accordion<SubTasksViewModel>>(7);
                // Each nested accordion needs its own element id, so the task's `OrderNo` is
                // appended. For example, `OrderNo` 3 gives "accordionSubTasks3"; tasks that share
                // an `OrderNo` would share an id.
                bodyBuilder.AddComponentParameter(8, "AccordionElementId", $"accordionSubTasks{task.OrderNo}");
                // Converted to a list because the accordion's `Items` parameter here is given
                // `List` values; the conversion repeats on every render.
                bodyBuilder.AddComponentParameter(9, "Items", task.SubTasks.ToList());
                // The same dark grey is used for the nested accordion's buttons and background,
                // setting subtasks apart from the outer level.
                bodyBuilder.AddComponentParameter(10, "CssButtonColor", "#323232");
                bodyBuilder.AddComponentParameter(11, "CssBackgroundColor", "#323232");
                bodyBuilder.AddComponentParameter(12, "TitleTemplate", (RenderFragment<SubTasksViewModel>)(subTask => subHeaderBuilder =>
                {
                    subHeaderBuilder.AddContent(13, subTask.Name);
                }));
                bodyBuilder.AddComponentParameter(14, "ContentTemplate", (RenderFragment<SubTasksViewModel>)(subTask => subBodyBuilder =>
                {
                    // Each subtask's body is its `HtmlContent`, passed straight to `AddContent`.
                    subBodyBuilder.AddContent(15, subTask.HtmlContent);
                }));
                bodyBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
