/*
 * Holds a course search result: timing, hit count, best score and the matched courses. Each course
 * can nest its data and then its content. Text properties default to empty strings, while the
 * numbers and nested objects stay null when they are not supplied.
 */
namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfSearchCourses
{
    /// <summary>
    /// This is one shared instance. Its properties are settable, so a change through Empty is seen
    /// everywhere it is used.
    /// </summary>
    public static readonly ResponseOfSearchCourses Empty = new();

    /// <summary>
    /// Starts empty, so Courses enumerates as an empty sequence until it is assigned.
    /// </summary>
    private List<Course> _courses = new();

    /// <summary>
    /// Stays null when the result carries no timing. The same applies to Total and MaxScore.
    /// </summary>
    public int? Took { get; set; }

    public int? Total { get; set; }

    public float? MaxScore { get; set; }

    public IEnumerable<Course> Courses
    {
        get => _courses;
        // ToList copies the incoming sequence into a new list. Later changes to the source do not
        // reach this object, and assigning null throws ArgumentNullException.
        set => _courses = value.ToList();
    }

    public class Course
    {
        public string Index { get; init; } = string.Empty;

        public string Type { get; init; } = string.Empty;

        public string Id { get; init; } = string.Empty;

        public string CourseInfo { get; init; } = string.Empty;

        public string CoursePath { get; init; } = string.Empty;

        /// <summary>
        /// May be null, so callers reading course details through Data must check it first.
        /// </summary>
        public CourseData? Data { get; init; }

        public float? Score { get; init; }
    }

    public class CourseData
    {
        public string Id { get; init; } = string.Empty;

        public string Course { get; init; } = string.Empty;

        public CourseContent? Content { get; init; }

        public string ImageUrl { get; init; } = string.Empty;

        public string CourseNumber { get; init; } = string.Empty;

        public string Organization { get; init; } = string.Empty;

        public DateTime? StartDate { get; init; }

        /// <summary>
        /// Unlike the text fields, this has no default, so it is null when no modes are given.
        /// </summary>
        public IEnumerable<string>? Modes { get; init; }

        public string Language { get; init; } = string.Empty;
    }

    public class CourseContent
    {
        public string CourseName { get; init; } = string.Empty;

        public string Overview { get; init; } = string.Empty;

        public string CourseNumber { get; init; } = string.Empty;
    }
}
