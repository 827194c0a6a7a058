// Stand-in for the portal REST API's external-course controller, programs part (the LMS programs:
// pathways, certifications and bootcamps):
// - the listings programs/pathways, programs/certifications and programs (the bootcamps: the path
//   ExternalCourseControllerRoutes.GetBootcamps builds), with the learning filters Language,
//   SearchString, IsFree/IsPaid and Enrolled=Enrolled (only the programs the user has started);
// - programsInProcess/{pathways|certifications|bootcamps}: the programs the current user has started;
// - programs/{uuid}: one program with its required badges as the current user holds them;
// - program-courses/{uuid}?PageNumber=n: a program's courses, 6 a page, pages counted from 1. They are
//   the portal's courses (PortalCourseStore): those of the portal pathway with the program's uuid, in
//   the program's language, or else those its CourseIds name; each with the user's progress.
// GET media/programs/{uuid}.svg stands in for the programs' card and banner images.
// Seed: Data/programs.json (StartedBy: user names).
using BrisaRix.Portal.Shared.Pagination;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;
using Course = BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetExternalCourses.Course;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class ProgramsArea : IApiArea
{
    public void AddServices(IServiceCollection services) => services.AddSingleton(sp =>
        new ProgramCatalog(SeedData.Load<List<SeedProgram>>("programs"), sp.GetRequiredService<PortalCourseStore>()));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        MapListing(app, new ExternalCourseControllerRoutes().GetPathways(), "Pathway");
        MapListing(app, new ExternalCourseControllerRoutes().GetCertifications(), "Certification");
        MapListing(app, new ExternalCourseControllerRoutes().GetBootcamps(), "Bootcamp");
        MapInProcess(app, ExternalCourseControllerRoutes.GetPathwaysInProcess(), "Pathway");
        MapInProcess(app, ExternalCourseControllerRoutes.GetCertificationsInProcess(), "Certification");
        MapInProcess(app, ExternalCourseControllerRoutes.GetBootcampsInProcess(), "Bootcamp");

        app.MapGet(PathOf(ExternalCourseControllerRoutes.GetSingleProgram("{uuid}")),
            (HttpContext ctx, ProgramCatalog catalog, BadgeCatalog badges, string uuid) =>
                catalog.Find(uuid) is not { } p ? Results.NotFound() : Results.Ok(new ResponseOfGetSingleProgram
                {
                    Uuid = p.Uuid, Title = p.Title, Subtitle = p.Subtitle, Type = p.Type, StatusValue = "active",
                    Overview = p.Overview, BannerImageUrl = ImageOf(ctx, p), CardImageUrl = ImageOf(ctx, p),
                    Badges = badges.For(ctx, UsernameOf(ctx), p.BadgeIds), AuthoringOrganizations = ["BrisaRix"],
                    EstimatedYearlySalary = p.EstimatedYearlySalary, PositionsToOpen = p.PositionsToOpen,
                    FilledPositionsPercent = p.FilledPositionsPercent, TotalHoursOfEffort = p.TotalHoursOfEffort,
                    ProgramUrl = p.ProgramUrl, IsFree = p.IsFree,
                })).RequireAuthorization();

        app.MapGet(PathOf(new ExternalCourseControllerRoutes().GetSingleProgramCourses("{uuid}", 1)),
            (HttpContext ctx, ProgramCatalog catalog, string uuid, int? pageNumber) =>
            {
                if (catalog.Find(uuid) is not { } p) return Results.NotFound();
                var paging = new ProgramCoursesPaginationParameters { PageNumber = pageNumber ?? 1 };
                var all = catalog.Courses(p, ctx.CurrentSub());
                var page = all.Skip((paging.PageNumber - 1) * paging.PageSize).Take(paging.PageSize).ToList();
                return Results.Ok(new ResponseOfGetProgramCourses(p.Uuid, page)
                {
                    TotalCount = all.Count,
                    TotalCourses = all.Count,
                    NumberOfPages = (all.Count + paging.PageSize - 1) / paging.PageSize,
                    ArePathwayCourses = p.Type == "Pathway",
                });
            }).RequireAuthorization();

        app.MapGet("/media/programs/{uuid}.svg", (ProgramCatalog catalog, string uuid) =>
            catalog.Find(uuid) is { } p ? Media.Svg(p.Title, badge: false) : Results.NotFound());
    }

    private static void MapListing(IEndpointRouteBuilder app, string route, string type) =>
        app.MapGet(PathOf(route), (HttpContext ctx, ProgramCatalog catalog,
            string? language, string? searchString, bool? isFree, bool? isPaid, string? enrolled) =>
        {
            var username = UsernameOf(ctx);
            var found = catalog.OfType(type)
                .Where(p => string.IsNullOrEmpty(language) || string.Equals(p.Language, language, StringComparison.OrdinalIgnoreCase))
                .Where(p => string.IsNullOrEmpty(searchString) || p.Title.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                // A checked Free or Premium toggle keeps the programs of that kind (both checked keep both).
                .Where(p => (isFree != true && isPaid != true) || (p.IsFree ? isFree == true : isPaid == true))
                .Where(p => enrolled != "Enrolled" || p.IsStartedBy(username));
            return Results.Ok(Listing(ctx, found, username));
        }).RequireAuthorization();

    private static void MapInProcess(IEndpointRouteBuilder app, string route, string type) =>
        app.MapGet(PathOf(route), (HttpContext ctx, ProgramCatalog catalog) =>
        {
            var username = UsernameOf(ctx);
            return Results.Ok(Listing(ctx, catalog.OfType(type).Where(p => p.IsStartedBy(username)), username));
        }).RequireAuthorization();

    private static ResponseOfGetPrograms Listing(HttpContext ctx, IEnumerable<SeedProgram> found, string username)
    {
        var programs = found.Select(p => new ResponseOfGetPrograms.Program
        {
            Uuid = p.Uuid, Title = p.Title, Subtitle = p.Subtitle, Type = p.Type, CardImageUrl = ImageOf(ctx, p),
            EstimatedYearlySalary = p.EstimatedYearlySalary, IsInProcess = p.IsStartedBy(username), IsFree = p.IsFree,
        }).ToList();
        return new ResponseOfGetPrograms { Programs = programs, Count = programs.Count };
    }

    private static string PathOf(string route) => "/" + route.Split('?')[0];

    private static string UsernameOf(HttpContext ctx) => ctx.CurrentUser()?.Username ?? string.Empty;

    private static string ImageOf(HttpContext ctx, SeedProgram p) => Media.Url(ctx, $"media/programs/{p.Uuid}.svg");
}

public sealed record SeedProgram(string Uuid, string Type, string Language, bool IsFree, string Title, string Subtitle,
    string Overview, int EstimatedYearlySalary, int PositionsToOpen, int FilledPositionsPercent, int? TotalHoursOfEffort,
    string ProgramUrl, string[] BadgeIds, string[] CourseIds, string[] StartedBy)
{
    public bool IsStartedBy(string username) => StartedBy.Contains(username, StringComparer.OrdinalIgnoreCase);
}

public sealed class ProgramCatalog(IReadOnlyList<SeedProgram> programs, PortalCourseStore courses)
{
    public SeedProgram? Find(string uuid) => programs.FirstOrDefault(p => string.Equals(p.Uuid, uuid, StringComparison.OrdinalIgnoreCase));

    public IEnumerable<SeedProgram> OfType(string type) => programs.Where(p => p.Type == type);

    public List<Course> Courses(SeedProgram program, string? sub)
    {
        lock (courses)
        {
            var pathway = courses.Pathways.FirstOrDefault(w => string.Equals(w.Uuid, program.Uuid, StringComparison.OrdinalIgnoreCase));
            var found = pathway == null
                ? program.CourseIds.Select(courses.FindCourse).OfType<StoredCourse>()
                : courses.Courses.Where(c => c.PathwayIds.Contains(pathway.Id) && c.Language == program.Language);
            return found.Select(c => courses.ToResponse(c, sub)).Select(c => new Course
            {
                Id = c.EdxCourseId, CourseName = c.CourseName, Description = c.Description, StartDate = c.StartDate,
                StartDateDisplay = c.StartDateDisplay, EndDate = c.EndDate, Organization = "BrisaRix", ImagePath = c.ImagePath,
                CoursePath = c.CoursePath, CompletionPercent = c.CompletionPercent, IsEnrolled = c.IsEnrolled,
            }).ToList();
        }
    }
}
