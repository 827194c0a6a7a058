// Stand-in for the portal REST API's experience, certification and skill controllers: the signed-in
// user's own profile sections (read and written), and another student's (read only, by user id).
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.CertificationsController;
using BrisaRix.Portal.Shared.Request.ExperienceController;
using BrisaRix.Portal.Shared.Request.SkillsController;
using BrisaRix.Portal.Shared.Responses.CertificationsController;
using BrisaRix.Portal.Shared.Responses.SkillsController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.Mvc;
using static BrisaRix.Portal.Shared.Responses.UserController.ResponseOfQueryExperienceByUser;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class ProfileSectionsArea : IApiArea
{
    public void AddServices(IServiceCollection services) => services.AddSingleton(_ => ProfileStore.LoadSeed());

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        var experience = app.MapGroup("/api/experience").RequireAuthorization();
        experience.MapGet("", (HttpContext ctx, ProfileStore store) => WithUser(ctx, user => Results.Ok(Experiences(store, user.Id))));
        experience.MapGet("/student", (int id, ProfileStore store) => Results.Ok(Experiences(store, id)));
        experience.MapGet("/{id:int}", (int id, HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
            store.Use(user.Id, p => p.Experience.FirstOrDefault(e => e.Id == id) is { } e ? Results.Ok(ProfileStore.Copy(e)) : Results.NotFound())));
        experience.MapPost("", (RequestOfSaveOrUpdateUserExperience body, HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
        {
            if (ExperienceErrors(body) is { Count: > 0 } errors) return Results.ValidationProblem(errors);
            var entry = new Experience { Id = store.NextExperienceId(), UserId = user.Id };
            store.Use(user.Id, p => { p.Experience.Add(Fill(entry, body)); return 0; });
            return Results.Ok(ProfileStore.Copy(entry));
        }));
        experience.MapPut("", (RequestOfSaveOrUpdateUserExperience body, HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
        {
            if (ExperienceErrors(body) is { Count: > 0 } errors) return Results.ValidationProblem(errors);
            return store.Use(user.Id, p => p.Experience.FirstOrDefault(e => e.Id == body.ExperienceId) is { } e
                ? Results.Ok(ProfileStore.Copy(Fill(e, body))) : Results.NotFound());
        }));
        experience.MapDelete("/{id:int}", (int id, HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
            store.Use(user.Id, p => p.Experience.RemoveAll(e => e.Id == id)) > 0 ? Results.Ok() : Results.NotFound()));

        var certification = app.MapGroup("/api/certification").RequireAuthorization();
        certification.MapGet("/listing", (HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
        {
            var response = Certifications(store, user.Id);
            response.AllCertifications = CertificationCollection.Certifications
                .Select(c => new ResponseOfGetCertifications.Certification { Id = c.Key, Name = c.Value });
            return Results.Ok(response);
        }));
        certification.MapGet("/student", (int id, ProfileStore store) => Results.Ok(Certifications(store, id)));
        certification.MapPost("", (List<RequestOfCertifications> body, HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
        {
            if (body.FirstOrDefault(c => !CertificationCollection.Certifications.ContainsKey(c.Id)) is { } unknown)
                return Results.BadRequest($"Unknown certification {unknown.Id}.");
            store.Use(user.Id, p =>
            {
                foreach (var c in body.Where(c => p.Certifications.All(held => held.Id != c.Id)).DistinctBy(c => c.Id))
                    p.Certifications.Add(new ProfileStore.CertificationEntry { Id = c.Id, CertificationNumber = c.CertificationNumber?.Trim() ?? "" });
                return 0;
            });
            return Results.Ok();
        }));
        certification.MapDelete("/{id:int}", (int id, HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
            store.Use(user.Id, p => p.Certifications.RemoveAll(c => c.Id == id)) > 0 ? Results.Ok() : Results.NotFound()));

        var skill = app.MapGroup("/api/skill").RequireAuthorization();
        skill.MapGet("/{type:int}", (int type, HttpContext ctx, ProfileStore store) => WithUser(ctx, user =>
        {
            if (ProfileStore.SkillsOfType(type) is not { } catalogue) return Results.NotFound();
            var response = Skills(store, user.Id, catalogue);
            response.SkillsByType = catalogue.Sort().Select(s => new ResponseOfGetSkills.Skills { Id = s.Key, Skill = s.Value });
            return Results.Ok(response);
        }));
        skill.MapGet("/student/{type:int}", (int type, int id, ProfileStore store) =>
            ProfileStore.SkillsOfType(type) is { } catalogue ? Results.Ok(Skills(store, id, catalogue)) : Results.NotFound());
        skill.MapPost("", (List<RequestOfSkills> body, HttpContext ctx, ProfileStore store) => ChangeSkills(body, ctx, store, (held, id) => { if (!held.Contains(id)) held.Add(id); }));
        skill.MapDelete("", ([FromBody] List<RequestOfSkills> body, HttpContext ctx, ProfileStore store) => ChangeSkills(body, ctx, store, (held, id) => held.Remove(id)));
    }

    private static IResult WithUser(HttpContext ctx, Func<StubUser, IResult> handle) =>
        ctx.CurrentUser() is { } user ? handle(user) : Results.Unauthorized();

    private static ResponseOfQueryExperienceByUser Experiences(ProfileStore store, int userId) => new()
    {
        ExperienceEnumerable = store.Use(userId, p => p.Experience.OrderByDescending(e => e.StartDate).Select(ProfileStore.Copy).ToList()),
    };

    /// <summary>The rules of the portal's experience form, checked again on the server.</summary>
    private static Dictionary<string, string[]> ExperienceErrors(RequestOfSaveOrUpdateUserExperience body)
    {
        var errors = new Dictionary<string, string[]>();
        void Require(string name, string? value) { if (string.IsNullOrWhiteSpace(value)) errors[name] = ["This field can't be empty"]; }
        Require(nameof(body.Place), body.Place);
        Require(nameof(body.Career), body.Career);
        Require(nameof(body.Description), body.Description);
        Require(nameof(body.CompanyPhoneNumber), body.CompanyPhoneNumber);
        if (!Enum.IsDefined(typeof(ExperienceTypes), body.ExperienceTypeId)) errors[nameof(body.ExperienceTypeId)] = ["Unknown experience type"];
        if (body.StartDate >= DateTime.Now) errors[nameof(body.StartDate)] = ["Date must be lower than current date"];
        if (body.FinalDate is { } end && (end <= body.StartDate || end >= DateTime.Now))
            errors[nameof(body.FinalDate)] = ["The finish date must come after the start date and before today"];
        return errors;
    }

    private static Experience Fill(Experience entry, RequestOfSaveOrUpdateUserExperience body)
    {
        entry.Place = body.Place.Trim();
        entry.Career = body.Career.Trim();
        entry.Description = body.Description.Trim();
        entry.CompanyPhoneNumber = body.CompanyPhoneNumber.Trim();
        entry.ExperienceType = (ExperienceTypes)body.ExperienceTypeId;
        entry.StartDate = body.StartDate;
        entry.FinalDate = body.FinalDate;
        return entry;
    }

    private static ResponseOfGetCertifications Certifications(ProfileStore store, int userId) => new()
    {
        CertificationsList = store.Use(userId, p => p.Certifications.Select(c => new ResponseOfGetCertifications.Certification
        {
            Id = c.Id,
            Name = CertificationCollection.Certifications[c.Id],
            CertificationNumber = c.CertificationNumber,
        }).ToList()),
    };

    private static ResponseOfGetSkills Skills(ProfileStore store, int userId, IDictionary<int, string> catalogue) => new()
    {
        SkillList = store.Use(userId, p => p.Skills.Where(catalogue.ContainsKey)
            .Select(id => new ResponseOfGetSkills.Skills { Id = id, Skill = catalogue[id] }).ToList()),
    };

    private static IResult ChangeSkills(List<RequestOfSkills> body, HttpContext ctx, ProfileStore store, Action<List<int>, int> change) =>
        WithUser(ctx, user =>
        {
            if (body.FirstOrDefault(s => ProfileStore.SkillName(s.Id) == null) is { } unknown)
                return Results.BadRequest($"Unknown skill {unknown.Id}.");
            store.Use(user.Id, p => { body.ForEach(s => change(p.Skills, s.Id)); return 0; });
            return Results.Ok();
        });
}
