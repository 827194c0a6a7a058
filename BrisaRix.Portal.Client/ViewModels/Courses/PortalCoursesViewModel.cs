/*
 * Card and detail model for portal courses, built from two response shapes. The portal-course
 * constructor copies every field directly and does not chain to the private constructor, so only
 * the ShortDescription initializer supplies a default. The program-course constructor chains to
 * it, so EdxCourseId, Name, Description and PathwayIds start non-null before being overwritten.
 * Empty is a blank instance made by the private constructor.
 */
namespace BrisaRix.Portal.Client.ViewModels.Courses;

using BrisaRix.Portal.Shared.Enums;
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPortalExternalCourses;

public class PortalCoursesViewModel
{
    public PortalCoursesViewModel(Course course)
    {
        this.Id = course.Id;
        this.EdxCourseId = course.EdxCourseId;
        this.Name = course.CourseName;
        this.Link = course.CoursePath;
        this.Image = course.ImagePath;
        this.Description = course.Description;
        this.ShortDescription = course.ShortDescription;
        this.CourseState = course.CourseState;
        this.CompletionPercent = course.CompletionPercent;
        this.Duration = course.Duration;
        this.IsStartingCourse = course.IsStartingCourse;
        this.IsPaid = course.IsPaid;
        this.HasVisualContent = course.HasVisualContent;
        this.HasLaboratories = course.HasLaboratories;
        // List properties are assigned by reference, so this model and the response share the same
        // PathwayIds, LearningGoals and ContentOverviews lists.
        this.PathwayIds = course.PathwayIds;
        this.StartDate = course.StartDate;
        this.EndDate = course.EndDate;
        this.LearningGoals = course.LearningGoals;
        this.ContentOverviews = course.ContentOverviews;
    }
    
    /// <summary>
    /// A program's course (program-courses), whose Id is the edX course id.
    /// </summary>
    public PortalCoursesViewModel(BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetExternalCourses.Course course) : this()
    {
        // Id stays 0 here because the program course's identifier goes into EdxCourseId; Duration,
        // the flags and the dates keep their defaults.
        this.EdxCourseId = course.Id;
        this.Name = course.CourseName;
        this.Link = course.CoursePath;
        this.Image = course.ImagePath;
        this.Description = course.Description;
        this.CourseState = course.CourseState;
        this.CompletionPercent = course.CompletionPercent;
        this.InvitationOnly = course.InvitationOnly;
    }

    /// <summary>
    /// Default constructor used to set default values
    /// </summary>
    private PortalCoursesViewModel()
    {
        this.EdxCourseId = string.Empty;
        this.Name = string.Empty;
        this.Description = string.Empty;
        this.PathwayIds = new List<int>();
    }
    
    public int Id { get; init; }
    public string EdxCourseId { get; init; }
    public string Name { get; set; }
    public string Link { get; init; }
    public string Image { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// The initializer runs before either constructor body, so ShortDescription is empty unless the
    /// portal constructor overwrites it with the response value.
    /// </summary>
    public string ShortDescription { get; set; } = string.Empty;
    public int CompletionPercent { get; init; }

    public CourseStates CourseState { get; init; }

    public bool InvitationOnly { get; set; }

    public int Duration { get; set; }

    public bool IsPaid { get; set; }
    public bool IsStartingCourse { get; set; }
    public bool HasLaboratories { get; set; }
    public bool HasVisualContent { get; set; }
    public List<LearningGoal>? LearningGoals { get; set; }
    public List<ContentOverview>? ContentOverviews { get; set; }
    public List<int> PathwayIds { get; set; }
    
    public DateTime? StartDate { get; set; }
    
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// This is one shared instance; both the field and its settable members can be reassigned, and
    /// any such change is seen by every reader.
    /// </summary>
    public static PortalCoursesViewModel Empty = new PortalCoursesViewModel();
}
