/*
 * Maps two course shapes onto one card model. The unqualified Course binds to the external-courses
 * response through the namespace-level using static, and the second constructor takes the
 * all-courses shape by its full name.
 */
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Enums;
using static BrisaRix.Portal.Shared.Responses.CoursesController.ResponseOfGetAllCourses;

namespace BrisaRix.Portal.Client.ViewModels.Courses;

using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetExternalCourses;

public class CoursesViewModel
{
    public CoursesViewModel(Course course)
    {
        this.Id = course.Id;
        this.Name = course.CourseName;
        this.Link = course.CoursePath;
        this.Image = course.ImagePath;
        this.Description = course.Description;
        this.CourseState = course.CourseState;
        this.CompletionPercent = course.CompletionPercent;
        this.InvitationOnly = course.InvitationOnly;
    }
    
    public CoursesViewModel(BrisaRix.Portal.Shared.Responses.CoursesController.ResponseOfGetAllCourses.Course course)
    {
        // Here Id holds whatever ClientRouting.AdditionalCoursesById returns, not the raw numeric
        // id. Link, Image and CourseState keep their defaults, and a null description becomes
        // empty.
        this.Id = ClientRouting.AdditionalCoursesById(course.Id);
        this.Name = course.Name;
        this.Description = course.Description ?? string.Empty;
    }

    public string Id { get; init; }
    public string Name { get; init; }
    public string Link { get; init; }
    public string Image { get; init; }
    public string Description { get; init; }
    public int CompletionPercent { get; init; }
    public CourseStates CourseState { get; init; }
    public bool InvitationOnly { get; init; }
}
