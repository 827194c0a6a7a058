// Stand-in for the portal REST API's legacy jobs controller (the student job board fed from the job
// site): job types, the filtered and paged listing, and one job by id. Data from Data/legacy-jobs.json;
// publication dates are seeded as "days ago" so the date filter keeps working as time passes.
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Pagination;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;
using System.Globalization;
using Job = BrisaRix.Portal.Shared.Responses.JobsController.ResponseOfGetJobListing.Job;
using JobType = BrisaRix.Portal.Shared.Responses.JobsController.ResponseOfGetJobTypes.JobType;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class LegacyJobsArea : IApiArea
{
    public void AddServices(IServiceCollection services) => services.AddSingleton(sp => LegacyJobBoard.LoadSeed(sp.GetRequiredService<ProfileStore>()));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapGet("/" + LegacyJobsControllerRoutes.GetJobTypes(), (LegacyJobBoard board) =>
            Results.Ok(new ResponseOfGetJobTypes { JobTypes = board.Types }))
            .RequireAuthorization();

        // The query the portal's LegacyJobsControllerRoutes builds: Title, Company, Location, Type (job
        // type id), Date (MM/dd/yyyy HH:mm:ss, UTC), Match (FilteringCriteria name), PageNumber, PageSize.
        app.MapGet("/api/legacy/jobs/listing", (HttpContext ctx, LegacyJobBoard board,
            string? title, string? company, string? location, int? type, string? date, string? match, int? pageNumber, int? pageSize) =>
        {
            var filter = new GalrizoApiFilterPaginationParameters
            {
                Title = title, Company = company, Location = location, Type = type, Match = match,
                PageNumber = pageNumber ?? 0, PageSize = pageSize ?? 0,
            };
            if (date != null)
            {
                if (!DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var since))
                    return Results.BadRequest($"Date '{date}' is not a date.");
                filter.Date = since;
            }
            return Results.Ok(board.Listing(filter, ctx.CurrentUser()?.Id));
        }).RequireAuthorization();

        app.MapGet("/api/legacy/jobs/{id:int}", (int id, LegacyJobBoard board) =>
            board.Find(id) is { } job ? Results.Ok(job) : Results.NotFound())
            .RequireAuthorization();
    }
}

/// <summary>The job board's data: types and jobs (newest first); the seekers' skills are those of their profiles.</summary>
public sealed class LegacyJobBoard(List<JobType> types, List<Job> jobs, ProfileStore profiles)
{
    public IReadOnlyList<JobType> Types => types;

    public static LegacyJobBoard LoadSeed(ProfileStore profiles)
    {
        var seed = SeedData.Load<Seed>("legacy-jobs");
        var now = DateTime.UtcNow;
        var jobs = seed.Jobs.Select(j => new Job
        {
            Id = j.Id, Title = j.Title, Company = j.Company, Location = j.Location, Recruiter = j.Recruiter,
            Content = j.Content, PhotoPath = j.PhotoPath, DetailsPath = j.DetailsPath,
            JobType = seed.JobTypes.Single(t => t.Id == j.TypeId),
            TimeSincePublished = now.AddDays(-j.DaysAgo),
            HardSkills = j.HardSkills, SoftSkills = j.SoftSkills,
        }).OrderByDescending(j => j.TimeSincePublished).ToList();
        return new LegacyJobBoard(seed.JobTypes, jobs, profiles);
    }

    public Job? Find(int id) => jobs.FirstOrDefault(j => j.Id == id);

    /// <summary>
    /// Text filters match a part of the field, ignoring case; Date keeps jobs published since then.
    /// Matching keeps the jobs that ask for a skill (by name) the seeker's profile holds; Interesting keeps them all.
    /// </summary>
    public ResponseOfGetJobListing Listing(GalrizoApiFilterPaginationParameters filter, int? userId)
    {
        var criteria = Enum.TryParse<FilteringCriteria>(filter.Match, true, out var parsed) ? parsed : default;
        var skills = userId is { } id ? profiles.SkillNames(id) : [];
        var found = jobs.Where(j =>
            Contains(j.Title, filter.Title) && Contains(j.Company, filter.Company) && Contains(j.Location, filter.Location)
            && (filter.Type == null || j.JobType.Id == filter.Type)
            && (filter.Date == null || j.TimeSincePublished >= filter.Date)
            && (criteria == FilteringCriteria.Interesting
                || j.HardSkills.Concat(j.SoftSkills).Any(s => skills.Contains(s, StringComparer.OrdinalIgnoreCase))))
            .ToList();
        return new ResponseOfGetJobListing
        {
            TotalJobsCount = found.Count,
            JobListing = found.Skip((filter.PageNumber - 1) * filter.PageSize).Take(filter.PageSize),
        };
    }

    private static bool Contains(string field, string? part) =>
        string.IsNullOrWhiteSpace(part) || field.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);

    private sealed class Seed
    {
        public List<JobType> JobTypes { get; set; } = [];
        public List<SeedJob> Jobs { get; set; } = [];
    }

    private sealed class SeedJob
    {
        public int Id { get; set; }
        public int TypeId { get; set; }
        public double DaysAgo { get; set; }
        public string Title { get; set; } = "";
        public string Company { get; set; } = "";
        public string Location { get; set; } = "";
        public string Recruiter { get; set; } = "";
        public string Content { get; set; } = "";
        public string? PhotoPath { get; set; }
        public string? DetailsPath { get; set; }
        public List<string> HardSkills { get; set; } = [];
        public List<string> SoftSkills { get; set; } = [];
    }
}
