/*
 * One task and its subtasks. The setter copies the given sequence into a List, and Task defaults
 * to a new instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrisaRix.Portal.Shared.Responses.CoursesController
{
    public class ResponseOfGetTaskSubtasks
    {
        public IEnumerable<SubTask> SubTasks
        {
            get => _subTasks;
            set => _subTasks = value.ToList();
        }

        private List<SubTask> _subTasks = new List<SubTask>();

        public ResponseOfGetCourseTasks.Task Task { get; set; } = new ResponseOfGetCourseTasks.Task();

        /// <summary>
        /// This SubTask is a separate type from ResponseOfGetCourseTasks.SubTask, with the same
        /// members.
        /// </summary>
        public class SubTask
        {
            public int Id { get; init; }
            public string Name { get; init; } = string.Empty;
            public int OrderNo { get; init; }
            public string HtmlContent { get; init; } = string.Empty;
        }
    }
}
