// Stand-in for the portal REST API's company and jobs controllers: the signed-in recruiter's company
// (GET/PUT api/company) and its job posts (api/jobs/company, api/jobs, api/jobs/{id}, api/jobs/status/{id}),
// kept in memory from Data/company.json. The recruiter's first and last names live in the UserStore.
using System.Text.Json;
using BrisaRix.Portal.Shared.Pagination;
using BrisaRix.Portal.Shared.Request.CompanyController;
using BrisaRix.Portal.Shared.Request.JobsController;
using BrisaRix.Portal.Shared.Responses.CompanyController;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.Authorization;
using Job = BrisaRix.Portal.Shared.Responses.JobsController.ResponseOfGetJobs.Job;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class CompanyArea : IApiArea
{
    /// <summary>Job status ids as the portal sends them (1 published, 2 not published).</summary>
    private const int Published = 1, NotPublished = 2;

    internal static readonly AuthorizeAttribute CompanyOnly = new() { Roles = "Company" };

    public void AddServices(IServiceCollection services) => services.AddSingleton(_ => CompanyStore.LoadSeed());

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        var jobs = "/" + JobsControllerRoutes.JobEndpointRoot();

        app.MapGet("/" + CompanyControllerRoutes.GetCompany(), (HttpContext ctx, CompanyStore store) =>
            store.Use(ctx.CurrentSub(), c => ToResponse(c, ctx.CurrentUser())) is { } company ? Results.Ok(company) : Results.NotFound())
            .RequireAuthorization(CompanyOnly);

        app.MapPut("/" + CompanyControllerRoutes.UpdateCompanyInformation(), (HttpContext ctx, RequestOfUpdateCompany? body, CompanyStore store, UserStore users) =>
        {
            if (body == null) return Results.BadRequest("Expected a RequestOfUpdateCompany body.");
            var sub = ctx.CurrentSub();
            var company = store.Use(sub, c =>
            {
                c.CompanyName = body.CompanyName;
                c.PhoneNumber = body.PhoneNumber;
                c.City = body.City;
                c.State = body.State;
                c.Street = body.Street;
                c.ZipCode = body.ZipCode;
                c.Website = body.Website;
                c.LinkedIn = body.LinkedIn;
                c.ProfileImage = body.ProfileImage;
                var recruiter = users.Update(c.RecruiterSub, u => (u.FirstNames, u.LastNames) = (body.FirstName, body.LastName));
                return ToResponse(c, recruiter);
            });
            return company == null ? Results.NotFound() : Results.Ok(company);
        }).RequireAuthorization(CompanyOnly);

        app.MapGet(jobs + "/company", (HttpContext ctx, int? pageNumber, int? pageSize, CompanyStore store) =>
        {
            var paging = new PaginationParameters { PageNumber = pageNumber ?? 1, PageSize = pageSize ?? 10 };
            return store.Use(ctx.CurrentSub(), c =>
            {
                var own = store.Jobs.Where(j => j.CompanyId == c.Id).OrderByDescending(j => j.DatePosted).ThenByDescending(j => j.Id).ToList();
                var page = own.Skip((paging.PageNumber - 1) * paging.PageSize).Take(paging.PageSize);
                return new ResponseOfGetJobs { Count = own.Count, JobListing = page.Select(Copy) };
            }) is { } result ? Results.Ok(result) : Results.NotFound();
        }).RequireAuthorization(CompanyOnly);

        // Any company's post can be read; the portal itself checks that it belongs to the reader.
        app.MapGet(jobs + "/{id:int}", (int id, CompanyStore store) =>
            store.ReadJob(id) is { } job ? Results.Ok(job) : Results.NotFound())
            .RequireAuthorization(CompanyOnly);

        app.MapPost(jobs, (HttpContext ctx, RequestOfCreateJob? body, CompanyStore store) =>
        {
            if (string.IsNullOrWhiteSpace(body?.Title) || string.IsNullOrWhiteSpace(body.Description))
                return Results.BadRequest("A job needs a title and a description.");
            var job = store.Use(ctx.CurrentSub(), c =>
            {
                var created = new Job
                {
                    Id = store.Jobs.Select(j => j.Id).DefaultIfEmpty().Max() + 1,
                    CompanyId = c.Id,
                    Title = body.Title,
                    TypeId = body.TypeId,
                    Location = body.Location,
                    Description = body.Description,
                    DatePosted = DateTime.UtcNow,
                    MinSalary = body.MinSalary,
                    MaxSalary = body.MaxSalary,
                    Openings = body.Openings,
                    // A new post stays unpublished until the company publishes it, unless the request says otherwise.
                    StatusId = body.StatusId is Published or NotPublished ? body.StatusId : NotPublished,
                };
                store.Jobs.Add(created);
                return Copy(created);
            });
            return job == null ? Results.NotFound() : Results.Created($"{jobs}/{job.Id}", job);
        }).RequireAuthorization(CompanyOnly);

        app.MapPut(jobs + "/{id:int}", (HttpContext ctx, int id, RequestOfUpdateJob? body, CompanyStore store) =>
        {
            if (string.IsNullOrWhiteSpace(body?.Title) || string.IsNullOrWhiteSpace(body.Description))
                return Results.BadRequest("A job needs a title and a description.");
            return ChangeJob(ctx, id, store, job =>
            {
                job.Title = body.Title;
                job.TypeId = body.TypeId;
                job.Location = body.Location;
                job.Description = body.Description;
                if (body.StatusId is Published or NotPublished) job.StatusId = body.StatusId;
            });
        }).RequireAuthorization(CompanyOnly);

        app.MapPut(jobs + "/status/{id:int}", (HttpContext ctx, int id, RequestOfUpdateJob? body, CompanyStore store) =>
            body?.StatusId is Published or NotPublished
                ? ChangeJob(ctx, id, store, job => job.StatusId = body.StatusId)
                : Results.BadRequest("StatusId must be 1 (published) or 2 (not published)."))
            .RequireAuthorization(CompanyOnly);

        app.MapDelete(jobs + "/{id:int}", (HttpContext ctx, int id, CompanyStore store) =>
            ChangeJob(ctx, id, store, job => store.Jobs.Remove(job)))
            .RequireAuthorization(CompanyOnly);
    }

    /// <summary>Applies a change to one of the current company's posts: 404 when missing, 403 when another company's.</summary>
    private static IResult ChangeJob(HttpContext ctx, int id, CompanyStore store, Action<Job> change) =>
        store.Use(ctx.CurrentSub(), c =>
        {
            var job = store.Jobs.FirstOrDefault(j => j.Id == id);
            if (job == null) return Results.NotFound();
            if (job.CompanyId != c.Id) return Results.Forbid();
            change(job);
            return Results.Ok(Copy(job));
        }) ?? Results.NotFound();

    private static ResponseOfGetCompany ToResponse(StubCompany c, StubUser? recruiter) => new()
    {
        Id = c.Id,
        CompanyName = c.CompanyName,
        FirstName = recruiter?.FirstNames ?? string.Empty,
        LastName = recruiter?.LastNames ?? string.Empty,
        RecruiterName = $"{recruiter?.FirstNames} {recruiter?.LastNames}".Trim(),
        PhoneNumber = c.PhoneNumber,
        City = c.City,
        State = c.State,
        Street = c.Street,
        ZipCode = c.ZipCode,
        Website = c.Website,
        LinkedIn = c.LinkedIn,
        ProfileImage = c.ProfileImage!,
    };

    internal static Job Copy(Job job) => JsonSerializer.Deserialize<Job>(JsonSerializer.SerializeToUtf8Bytes(job, SeedData.Json), SeedData.Json)!;
}

/// <summary>A company as the stand-in stores it: its recruiter's sub and the students it has contacted.</summary>
public sealed class StubCompany
{
    public int Id { get; set; }
    public string RecruiterSub { get; set; } = string.Empty;
    public string CompanyName { get; set; } = string.Empty;
    public string PhoneNumber { get; set; } = string.Empty;
    public string City { get; set; } = string.Empty;
    public string State { get; set; } = string.Empty;
    public string Street { get; set; } = string.Empty;
    public int? ZipCode { get; set; }
    public string Website { get; set; } = string.Empty;
    public string LinkedIn { get; set; } = string.Empty;
    public byte[]? ProfileImage { get; set; }
    /// <summary>Subs of the students this company has a chat with (GET api/user/contacted).</summary>
    public List<string> ContactedSubs { get; set; } = [];
}

/// <summary>The companies and job posts of Data/company.json; every access holds one lock.</summary>
public sealed class CompanyStore
{
    private readonly object _gate = new();

    public List<StubCompany> Companies { get; set; } = [];

    public List<Job> Jobs { get; set; } = [];

    public static CompanyStore LoadSeed() => SeedData.Load<CompanyStore>("company");

    /// <summary>Runs use under the lock with the company of the recruiter sub; null when the sub has no company.</summary>
    public T? Use<T>(string? sub, Func<StubCompany, T> use) where T : class
    {
        lock (_gate)
        {
            var company = Companies.FirstOrDefault(c => c.RecruiterSub == sub);
            return company == null ? null : use(company);
        }
    }

    public Job? ReadJob(int id)
    {
        lock (_gate) return Jobs.FirstOrDefault(j => j.Id == id) is { } job ? CompanyArea.Copy(job) : null;
    }
}
