// Stand-in for the portal REST API's user controller, candidate listings for companies: GET api/user/list?json=
// (every student) and GET api/user/contacted?json= (the students the company has a chat with), filtered and
// paged by the UsersFiltersPaginationParameters JSON. The students' job titles and courses come from
// Data/candidates.json, which also adds students to the UserStore and seeds their skills (names) into the
// ProfileStore; the filters read the skills there and the badges awarded in the BadgeCatalog.
using System.Text.Json;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Pagination;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class CandidatesArea : IApiArea
{
    // The portal serialises the filters with Newtonsoft: the skill and badge lists are public fields.
    private static readonly JsonSerializerOptions FilterJson = new(JsonSerializerDefaults.Web) { IncludeFields = true };

    public void AddServices(IServiceCollection services) => services.AddSingleton(_ => SeedData.Load<Candidate[]>("candidates"));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        var store = app.ServiceProvider.GetRequiredService<UserStore>();
        var profiles = app.ServiceProvider.GetRequiredService<ProfileStore>();
        foreach (var candidate in app.ServiceProvider.GetRequiredService<Candidate[]>())
        {
            if (candidate.Account != null)
            {
                candidate.Account.Sub = candidate.Sub;
                store.Add(candidate.Account);
            }
            var ids = candidate.HardSkills.Concat(candidate.SoftSkills).Select(ProfileStore.SkillId);
            profiles.Use(store.FindBySub(candidate.Sub)!.Id, p => { p.Skills.AddRange(ids.Except(p.Skills)); return 0; });
        }

        app.MapGet("/" + UserControllerRoutes.GetUserListingRoute("").Split('?')[0], (string? json, UserStore users, Candidate[] candidates, ProfileStore profiles, BadgeCatalog badges) =>
            List(json, users.All(), candidates, profiles, badges))
            .RequireAuthorization(CompanyArea.CompanyOnly);

        app.MapGet("/" + UserControllerRoutes.GetContactedStudentsListingRoute("").Split('?')[0],
            (HttpContext ctx, string? json, UserStore users, Candidate[] candidates, CompanyStore companies, ProfileStore profiles, BadgeCatalog badges) =>
            companies.Use(ctx.CurrentSub(), c => c.ContactedSubs.ToHashSet()) is { } contacted
                ? List(json, users.All().Where(u => contacted.Contains(u.Sub)), candidates, profiles, badges)
                : Results.NotFound())
            .RequireAuthorization(CompanyArea.CompanyOnly);
    }

    private static IResult List(string? json, IEnumerable<StubUser> users, Candidate[] candidates, ProfileStore profiles, BadgeCatalog badges)
    {
        UsersFiltersPaginationParameters filters;
        try
        {
            filters = string.IsNullOrWhiteSpace(json) ? new() : JsonSerializer.Deserialize<UsersFiltersPaginationParameters>(json, FilterJson) ?? new();
        }
        catch (JsonException)
        {
            return Results.BadRequest("json must be a UsersFiltersPaginationParameters object.");
        }

        var found = users
            .Where(u => !u.Roles.Any(r => r is "Company" or "Configurator"))
            .Where(u => Matches(u, candidates.FirstOrDefault(c => c.Sub == u.Sub) ?? new Candidate(), filters, profiles, badges))
            .OrderBy(u => u.Id)
            .ToList();
        var page = found.Skip((filters.PageNumber - 1) * filters.PageSize).Take(filters.PageSize);
        return Results.Ok(new ResponseOfGetAllUsers { UsersCount = found.Count, Users = page.Select(u => u.ToResponse()).ToList() });
    }

    /// <summary>
    /// The search text is looked for in the name, user name and job title; the course text in the courses.
    /// The chosen skills and badges are pooled: "Matching" wants a student who holds all of them, any other
    /// value (the portal's default "Interesting") one who holds at least one.
    /// </summary>
    private static bool Matches(StubUser user, Candidate candidate, UsersFiltersPaginationParameters filters, ProfileStore profiles, BadgeCatalog badges)
    {
        static bool Has(string? text, string part) => text?.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase) == true;

        if (!string.IsNullOrWhiteSpace(filters.SearchCandidateValue)
            && !new[] { $"{user.FirstNames} {user.LastNames}", user.Username, candidate.Title }.Any(t => Has(t, filters.SearchCandidateValue)))
            return false;
        if (!string.IsNullOrWhiteSpace(filters.SearchCourseOrPathwayValue)
            && !candidate.Courses.Any(t => Has(t, filters.SearchCourseOrPathwayValue)))
            return false;

        var wanted = (filters.HardSkillValues ?? []).Concat(filters.SoftSkillValues ?? []).Concat(filters.BadgeValues ?? []).ToList();
        if (wanted.Count == 0) return true;
        var held = profiles.SkillNames(user.Id).Concat(badges.AwardedTo(user.Username)).ToHashSet(StringComparer.OrdinalIgnoreCase);
        return filters.MatchingFilterValue == nameof(FilteringCriteria.Matching) ? wanted.All(held.Contains) : wanted.Any(held.Contains);
    }
}

/// <summary>What the candidate seed says of one student, keyed by the student's sub.</summary>
public sealed class Candidate
{
    public string Sub { get; set; } = string.Empty;
    public string? Title { get; set; }
    /// <summary>Skill names (SkillCollection) seeded into the student's profile.</summary>
    public string[] HardSkills { get; set; } = [];
    public string[] SoftSkills { get; set; } = [];
    public string[] Courses { get; set; } = [];
    /// <summary>A student account this seed adds to the UserStore; null for a student of users.json.</summary>
    public StubUser? Account { get; set; }
}
