/*
 * Course list whose setter copies the given sequence into a List. Each Course has an init-only id,
 * name and description, so its values are fixed after creation.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrisaRix.Portal.Shared.Responses.CoursesController
{
    public class ResponseOfGetAllCourses
    {
        public IEnumerable<Course> Courses
        {
            get => _courses;
            set => _courses = value.ToList();
        }
        private List<Course> _courses = new List<Course>();

        public class Course
        {
            public int Id { get; init; }
            public string Name { get; init; } = string.Empty;
            public string Description { get; init; }
        }
    }
}
