/*
 * One course with its tasks, each task holding subtasks. Every collection setter copies its input
 * into a List, and the item fields are init-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrisaRix.Portal.Shared.Responses.CoursesController
{
    public class ResponseOfGetCourseTasks
    {
        public IEnumerable<Task> Tasks
        {
            get => _tasks;
            set => _tasks = value.ToList();
        }
        private List<Task> _tasks = new List<Task>();

        /// <summary>
        /// Course defaults to a new instance with Id 0 and an empty Name, so it is not null unless
        /// set to null.
        /// </summary>
        public ResponseOfGetAllCourses.Course Course { get; set; } = new ResponseOfGetAllCourses.Course();

        public class Task
        {
            public int Id { get; init; }
            public string Name { get; init; } = String.Empty;
            public int OrderNo { get; init; }
            public string HtmlContent { get; init; }

            public IEnumerable<SubTask> SubTasks
            {
                get => _subTasks;
                // SubTasks can be set after creation even though the other Task members are
                // init-only; a null value throws in ToList.
                set => _subTasks = value.ToList();
            }

            private List<SubTask> _subTasks = new List<SubTask>();
        }

        public class SubTask
        {
            public int Id { get; init; }
            public string Name { get; init; } = string.Empty;
            public int OrderNo { get; init; }
            public string HtmlContent { get; init; } = string.Empty;
        }
    }
}
