// Stand-in for the portal's course database: the self-paced portal courses, their pathways, each
// user's enrolments and the LMS catalogue that the admin synchronisations bring courses,
// pathways and course-pathway links in from. Loaded from Data/portal-courses.json; callers lock
// the store while they read or change it.
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Pathway = BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPathways.Pathway;
using PortalCourse = BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPortalExternalCourses;

namespace BrisaRix.Portal.Stubs.Api;

public sealed record StoredCourse
{
    public int Id { get; set; }
    public string EdxCourseId { get; set; } = string.Empty;
    public string CourseName { get; set; } = string.Empty;
    public string Language { get; set; } = "en";
    public string ShortDescription { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string ImagePath { get; set; } = string.Empty;
    public string CoursePath { get; set; } = string.Empty;
    public int Duration { get; set; }
    public bool IsPaid { get; set; }
    public bool IsStartingCourse { get; set; }
    public bool HasLaboratories { get; set; }
    public bool HasVisualContent { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public List<int> PathwayIds { get; set; } = [];
    public List<PortalCourse.LearningGoal> LearningGoals { get; set; } = [];
    public List<PortalCourse.ContentOverview> ContentOverviews { get; set; } = [];
}

public sealed class Enrolment
{
    public string Sub { get; set; } = string.Empty;
    public string EdxCourseId { get; set; } = string.Empty;
    public int CompletionPercent { get; set; }
    public DateTime EnrolledAt { get; set; }
}

public sealed class CourseCatalogue
{
    public List<StoredCourse> Courses { get; set; } = [];
    public List<Pathway> Pathways { get; set; } = [];
    public List<CatalogueLink> Links { get; set; } = [];
}

public sealed record CatalogueLink(string EdxCourseId, string PathwayUuid);

public sealed class PortalCourseStore
{
    public List<StoredCourse> Courses { get; set; } = [];
    public List<Pathway> Pathways { get; set; } = [];
    public List<Enrolment> Enrolments { get; set; } = [];
    public CourseCatalogue Catalogue { get; set; } = new();

    public StoredCourse? FindCourse(string edxCourseId) => Courses.FirstOrDefault(c => c.EdxCourseId == edxCourseId);

    public Enrolment? FindEnrolment(string? sub, string edxCourseId) =>
        sub == null ? null : Enrolments.FirstOrDefault(e => e.Sub == sub && e.EdxCourseId == edxCourseId);

    /// <summary>The user's enrolments in portal courses, most recent first.</summary>
    public List<(Enrolment Enrolment, StoredCourse Course)> EnrolledCourses(string? sub) =>
        Enrolments.Where(e => e.Sub == sub)
            .OrderByDescending(e => e.EnrolledAt)
            .Select(e => (e, FindCourse(e.EdxCourseId)))
            .Where(pair => pair.Item2 != null)
            .Select(pair => (pair.e, pair.Item2!))
            .ToList();

    /// <summary>The user's most recent enrolment not yet completed, or null.</summary>
    public StoredCourse? CourseInProgress(string? sub) =>
        EnrolledCourses(sub).FirstOrDefault(pair => pair.Enrolment.CompletionPercent < 100).Course;

    /// <summary>The next id for a learning goal or a content overview (each kind numbered across all courses).</summary>
    public int NextGoalId() => Courses.SelectMany(c => c.LearningGoals).Select(g => g.Id).DefaultIfEmpty().Max() + 1;

    public int NextOverviewId() => Courses.SelectMany(c => c.ContentOverviews).Select(o => o.Id).DefaultIfEmpty().Max() + 1;

    /// <summary>The course as the given user sees it: their enrolment and progress, copies of the lists.</summary>
    public PortalCourse.Course ToResponse(StoredCourse course, string? sub)
    {
        var enrolment = FindEnrolment(sub, course.EdxCourseId);
        return new PortalCourse.Course
        {
            Id = course.Id,
            EdxCourseId = course.EdxCourseId,
            CourseName = course.CourseName,
            ShortDescription = course.ShortDescription,
            Description = course.Description,
            StartDate = course.StartDate,
            StartDateDisplay = course.StartDate?.ToString("MMMM d, yyyy") ?? string.Empty,
            EndDate = course.EndDate,
            Language = course.Language,
            Duration = course.Duration,
            ImagePath = course.ImagePath,
            CoursePath = course.CoursePath,
            CompletionPercent = enrolment?.CompletionPercent ?? 0,
            IsPaid = course.IsPaid,
            PathwayIds = [.. course.PathwayIds],
            IsStartingCourse = course.IsStartingCourse,
            HasLaboratories = course.HasLaboratories,
            HasVisualContent = course.HasVisualContent,
            LearningGoals = course.LearningGoals.Select(g => new PortalCourse.LearningGoal { Id = g.Id, Title = g.Title, Description = g.Description }).ToList(),
            ContentOverviews = course.ContentOverviews.Select(o => new PortalCourse.ContentOverview { Id = o.Id, Title = o.Title }).ToList(),
            IsEnrolled = enrolment != null,
        };
    }

    /// <summary>Adds the catalogue courses the portal does not hold yet; returns how many.</summary>
    public int SyncCourses()
    {
        var added = Catalogue.Courses.Where(c => FindCourse(c.EdxCourseId) == null).ToList();
        var nextId = Courses.Select(c => c.Id).DefaultIfEmpty().Max();
        foreach (var course in added)
            Courses.Add(course with { Id = ++nextId, PathwayIds = [], LearningGoals = [], ContentOverviews = [] });
        return added.Count;
    }

    /// <summary>Adds the catalogue pathways (matched by UUID) the portal does not hold yet; returns how many.</summary>
    public int SyncPathways()
    {
        var added = Catalogue.Pathways.Where(p => Pathways.All(known => known.Uuid != p.Uuid)).ToList();
        var nextId = Pathways.Select(p => p.Id).DefaultIfEmpty().Max();
        foreach (var pathway in added)
            Pathways.Add(new Pathway { Id = ++nextId, Uuid = pathway.Uuid, Name = pathway.Name });
        return added.Count;
    }

    /// <summary>Puts each portal course in the pathways the catalogue links it to; returns the new links.</summary>
    public int LinkCoursesToPathways()
    {
        var linked = 0;
        foreach (var link in Catalogue.Links)
        {
            var course = FindCourse(link.EdxCourseId);
            var pathway = Pathways.FirstOrDefault(p => p.Uuid == link.PathwayUuid);
            if (course == null || pathway == null || course.PathwayIds.Contains(pathway.Id)) continue;
            course.PathwayIds.Add(pathway.Id);
            linked++;
        }
        return linked;
    }
}
