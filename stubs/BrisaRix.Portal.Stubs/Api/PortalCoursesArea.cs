// Stand-in for the portal REST API's portal-courses controller (api/portalCourses…: the filtered,
// paged course listing, pathways, a single course, the course in progress, the Configurator's
// course edits, learning goals, content overviews and the three LMS synchronisations) and for the
// enrolment part of its external-courses controller (POST api/externalCourses,
// GET api/externalCourses/enrolled/{n?} and a student's completed courses,
// GET api/externalCourses/student?sub=). Data lives in PortalCourseStore.
using BrisaRix.Portal.Shared.Request.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using PortalCourse = BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPortalExternalCourses;

namespace BrisaRix.Portal.Stubs.Api;

/// <summary>
/// Registers minimal-API endpoints over the single PortalCourseStore. Every handler locks that
/// store object for its whole read or change, so no request sees a half-applied edit.
/// Configurator-only routes rewrite course fields, add, rename or remove learning goals and content
/// overviews by their store-wide ids, and run the three catalogue syncs. Linking matches only
/// courses and pathways already in the store, so it adds nothing new until the course and pathway
/// syncs have run. List filters and pages the course listing. Enrol checks each paid course against
/// the user's roles and subscription before it adds an enrolment.
/// </summary>
public sealed class PortalCoursesArea : IApiArea
{
    /// <summary>The page size of the portal's course listing (CourseListing's default Quantity).</summary>
    public const int PageSize = 12;

    private static readonly AuthorizeAttribute Configurator = new() { Roles = "Configurator" };
    private static readonly string[] PaidRoles = ["Premium", "Pro", "Elite"];

    public void AddServices(IServiceCollection services) =>
        services.AddSingleton(_ => SeedData.Load<PortalCourseStore>("portal-courses"));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        var byId = "/" + PortalCoursesControllerRoutes.GetPortalCourseById("{id:int}");
        var overviews = "/" + PortalCoursesControllerRoutes.PutUpdateContentOverview();
        var goals = "/" + PortalCoursesControllerRoutes.PutUpdateLearningGoal();

        app.MapGet("/api/portalCourses", List).RequireAuthorization();
        app.MapGet("/" + new PortalCoursesControllerRoutes().GetPathways(), (PortalCourseStore store) =>
        {
            lock (store) return Results.Ok(new ResponseOfGetPathways { Pathways = store.Pathways.Select(p => new ResponseOfGetPathways.Pathway { Id = p.Id, Uuid = p.Uuid, Name = p.Name }).ToList() });
        }).RequireAuthorization();
        app.MapGet("/" + PortalCoursesControllerRoutes.GetEnrolledCourse(), (HttpContext ctx, PortalCourseStore store) =>
        {
            lock (store)
            {
                var inProgress = store.CourseInProgress(ctx.CurrentSub());
                return inProgress == null ? Results.NotFound() : Results.Ok(store.ToResponse(inProgress, ctx.CurrentSub()));
            }
        }).RequireAuthorization();
        // Read anonymously too (a signed-out visitor may open a course page).
        app.MapGet("/" + PortalCoursesControllerRoutes.GetPortalCourseById("{edxCourseId}"), (string edxCourseId, HttpContext ctx, PortalCourseStore store) =>
        {
            lock (store)
                return store.FindCourse(edxCourseId) is { } course ? Results.Ok(store.ToResponse(course, ctx.CurrentSub())) : Results.NotFound();
        });

        app.MapPut(byId, (int id, RequestOfUpdatePortalCourse body, PortalCourseStore store) =>
        {
            lock (store)
            {
                var course = store.Courses.FirstOrDefault(c => c.Id == id);
                if (course == null) return Results.NotFound();
                course.CourseName = body.Name ?? string.Empty;
                course.Description = body.Description ?? string.Empty;
                course.ShortDescription = body.ShortDescription ?? string.Empty;
                course.ImagePath = body.ImagePath ?? string.Empty;
                course.Duration = body.Duration;
                course.HasLaboratories = body.HasLaboratories;
                course.HasVisualContent = body.HasVisualContent;
                course.IsPaid = body.IsPaid;
                course.IsStartingCourse = body.IsStartingCourse;
                course.StartDate = body.StartDate;
                course.EndDate = body.EndDate;
                if (body.LearningGoals != null) course.LearningGoals = body.LearningGoals;
                if (body.ContentOverviews != null) course.ContentOverviews = body.ContentOverviews;
                return Results.Ok();
            }
        }).RequireAuthorization(Configurator);

        app.MapPost(overviews + "/{courseId:int}", (int courseId, RequestOfContentOverview body, PortalCourseStore store) =>
        {
            lock (store)
            {
                var course = store.Courses.FirstOrDefault(c => c.Id == courseId);
                if (course == null) return Results.NotFound();
                var overview = new PortalCourse.ContentOverview { Id = store.NextOverviewId(), Title = body.Title ?? string.Empty };
                course.ContentOverviews.Add(overview);
                return Results.Ok(overview);
            }
        }).RequireAuthorization(Configurator);
        app.MapPut(overviews, (RequestOfContentOverview body, PortalCourseStore store) =>
        {
            lock (store)
            {
                var overview = store.Courses.SelectMany(c => c.ContentOverviews).FirstOrDefault(o => o.Id == body.Id);
                if (overview == null) return Results.NotFound();
                overview.Title = body.Title ?? string.Empty;
                return Results.Ok();
            }
        }).RequireAuthorization(Configurator);
        app.MapDelete(overviews + "/{id:int}", (int id, PortalCourseStore store) =>
        {
            lock (store)
                return store.Courses.Any(c => c.ContentOverviews.RemoveAll(o => o.Id == id) > 0) ? Results.Ok() : Results.NotFound();
        }).RequireAuthorization(Configurator);

        app.MapPost(goals + "/{courseId:int}", (int courseId, RequestOfLearningGoal body, PortalCourseStore store) =>
        {
            lock (store)
            {
                var course = store.Courses.FirstOrDefault(c => c.Id == courseId);
                if (course == null) return Results.NotFound();
                var goal = new PortalCourse.LearningGoal { Id = store.NextGoalId(), Title = body.Title ?? string.Empty, Description = body.Description ?? string.Empty };
                course.LearningGoals.Add(goal);
                return Results.Ok(goal);
            }
        }).RequireAuthorization(Configurator);
        app.MapPut(goals, (RequestOfLearningGoal body, PortalCourseStore store) =>
        {
            lock (store)
            {
                var goal = store.Courses.SelectMany(c => c.LearningGoals).FirstOrDefault(g => g.Id == body.Id);
                if (goal == null) return Results.NotFound();
                goal.Title = body.Title ?? string.Empty;
                goal.Description = body.Description ?? string.Empty;
                return Results.Ok();
            }
        }).RequireAuthorization(Configurator);
        app.MapDelete(goals + "/{id:int}", (int id, PortalCourseStore store) =>
        {
            lock (store)
                return store.Courses.Any(c => c.LearningGoals.RemoveAll(g => g.Id == id) > 0) ? Results.Ok() : Results.NotFound();
        }).RequireAuthorization(Configurator);

        app.MapPost("/" + PortalCoursesControllerRoutes.PostEdxCoursesToPortal(), (PortalCourseStore store) =>
        {
            lock (store) return Results.Ok(new { added = store.SyncCourses() });
        }).RequireAuthorization(Configurator);
        app.MapPost("/" + PortalCoursesControllerRoutes.PostEdxPathwaysToPortal(), (PortalCourseStore store) =>
        {
            lock (store) return Results.Ok(new { added = store.SyncPathways() });
        }).RequireAuthorization(Configurator);
        app.MapPost("/" + PortalCoursesControllerRoutes.PostLinkCoursesToPathways(), (PortalCourseStore store) =>
        {
            lock (store) return Results.Ok(new { linked = store.LinkCoursesToPathways() });
        }).RequireAuthorization(Configurator);

        app.MapPost("/" + ExternalCourseControllerRoutes.ExternalCourseRoot(), Enrol).RequireAuthorization();
        app.MapGet("/" + ExternalCourseControllerRoutes.GetEnrolledCourses() + "{maxElementCount:int?}", (int? maxElementCount, HttpContext ctx, PortalCourseStore store) =>
        {
            lock (store)
            {
                var courses = store.EnrolledCourses(ctx.CurrentSub())
                    .Take(maxElementCount ?? int.MaxValue)
                    .Select(pair => new ResponseOfGetExternalCourses.Course
                    {
                        Id = pair.Course.EdxCourseId,
                        CourseName = pair.Course.CourseName,
                        Description = pair.Course.Description,
                        StartDate = pair.Course.StartDate,
                        EndDate = pair.Course.EndDate,
                        Organization = "BrisaRix",
                        CourseNumber = pair.Course.EdxCourseId,
                        ImagePath = pair.Course.ImagePath,
                        CoursePath = pair.Course.CoursePath,
                        CompletionPercent = pair.Enrolment.CompletionPercent,
                        IsEnrolled = true,
                    }).ToList();
                return Results.Ok(new ResponseOfGetExternalCourses { ExternalCourses = courses, TotalCourses = courses.Count, NumberOfPages = 1, NextPage = 1, PreviousPage = 1 });
            }
        }).RequireAuthorization();
        app.MapGet("/" + ExternalCourseControllerRoutes.GetCompletedCoursesByUserSubject("").Split('?')[0], (string sub, PortalCourseStore store) =>
        {
            lock (store)
            {
                var completed = store.EnrolledCourses(sub).Where(pair => pair.Enrolment.CompletionPercent >= 100)
                    .Select(pair => store.ToResponse(pair.Course, sub)).ToList();
                return Results.Ok(new PortalCourse { ExternalCourses = completed, TotalCourses = completed.Count, NumberOfPages = 1, NextPage = 1, PreviousPage = 1 });
            }
        }).RequireAuthorization();
    }

    /// <summary>
    /// GET api/portalCourses: the courses matching the query, newest first, one page of PageSize
    /// from Skip; a pathway filter returns all its courses at once (ArePathwayCourses) for the
    /// portal to page itself. Free and paid together mean either.
    /// </summary>
    private static IResult List(HttpContext ctx, PortalCourseStore store,
        [FromQuery] string? language, [FromQuery] string? searchString, [FromQuery] bool? isFree, [FromQuery] bool? isPaid,
        [FromQuery] bool? isStarterCourse, [FromQuery] int? portalPathwayId, [FromQuery] string? enrolled, [FromQuery] int? skip)
    {
        var sub = ctx.CurrentSub();
        lock (store)
        {
            IEnumerable<StoredCourse> query = store.Courses.OrderByDescending(c => c.Id);
            if (!string.IsNullOrWhiteSpace(language)) query = query.Where(c => c.Language == language);
            if (!string.IsNullOrWhiteSpace(searchString)) query = query.Where(c => c.CourseName.Contains(searchString.Trim(), StringComparison.OrdinalIgnoreCase));
            if (isFree == true || isPaid == true) query = query.Where(c => c.IsPaid ? isPaid == true : isFree == true);
            if (isStarterCourse == true) query = query.Where(c => c.IsStartingCourse);
            if (enrolled == "Enrolled") query = query.Where(c => store.FindEnrolment(sub, c.EdxCourseId) != null);
            var byPathway = portalPathwayId > 0;
            if (byPathway) query = query.Where(c => c.PathwayIds.Contains(portalPathwayId!.Value));

            var matching = query.ToList();
            var start = byPathway ? 0 : Math.Max(skip ?? 0, 0);
            var page = byPathway ? matching : matching.Skip(start).Take(PageSize).ToList();
            var pages = (matching.Count + PageSize - 1) / PageSize;
            var current = start / PageSize + 1;
            return Results.Ok(new PortalCourse
            {
                ExternalCourses = page.Select(c => store.ToResponse(c, sub)).ToList(),
                ArePathwayCourses = byPathway,
                TotalCourses = matching.Count,
                NumberOfPages = pages,
                NextPage = Math.Min(current + 1, Math.Max(pages, 1)),
                PreviousPage = Math.Max(current - 1, 1),
            });
        }
    }

    /// <summary>
    /// POST api/externalCourses (the LMS bulk-enrolment form): enrols each identifier (an e-mail
    /// of a known user) in each course id (both comma-separated). A paid portal course needs a
    /// paid role or an active subscription; any other course id (a live course, say) is recorded as given.
    /// </summary>
    private static IResult Enrol(RequestOfEnrollEmails body, PortalCourseStore store, UserStore users)
    {
        if (!string.Equals(body.Action, "enroll", StringComparison.OrdinalIgnoreCase))
            return Results.BadRequest("Only the \"enroll\" action is supported.");
        var separators = new[] { ',', ' ', '\n' };
        var emails = (body.Emails ?? string.Empty).Split(separators, StringSplitOptions.RemoveEmptyEntries);
        var courseIds = body.Courses.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        if (emails.Length == 0 || courseIds.Length == 0) return Results.BadRequest("Expected identifiers and courses.");
        var known = users.All();

        lock (store)
        {
            var results = new List<(string CourseId, Result Result)>();
            foreach (var courseId in courseIds)
            foreach (var email in emails)
            {
                var user = known.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
                var before = user != null && store.FindEnrolment(user.Sub, courseId) != null;
                if (user != null && !before)
                {
                    if (store.FindCourse(courseId) is { IsPaid: true } && !user.HasActiveSubscription && !user.Roles.Intersect(PaidRoles).Any())
                        return Results.Problem($"{email} needs a paid plan to enrol in {courseId}.", statusCode: StatusCodes.Status403Forbidden);
                    store.Enrolments.Add(new Enrolment { Sub = user.Sub, EdxCourseId = courseId, EnrolledAt = DateTime.UtcNow });
                }
                results.Add((courseId, new Result
                {
                    Identifier = email,
                    Before = new Before { User = user != null, Enrollment = before, AutoEnroll = body.AutoEnroll },
                    After = new After { User = user != null, Enrollment = user != null, AutoEnroll = body.AutoEnroll },
                }));
            }

            return Results.Ok(new ResponseOfEnrollEmails
            {
                Action = body.Action,
                AutoEnroll = body.AutoEnroll,
                EmailStudents = body.EmailStudents,
                Courses = new Courses
                {
                    CourseList = results.GroupBy(r => r.CourseId).Select(g => new Course
                    {
                        Action = body.Action,
                        AutoEnroll = body.AutoEnroll,
                        Results = g.Select(r => r.Result).ToArray(),
                    }).ToList(),
                },
            });
        }
    }
}
