// Stand-in for the portal REST API's survey controller (SurveyControllerRoutes), with Data/surveys.json:
// - the platform survey, an outside site shown in a frame: GET api/survey answers the user's survey log
//   (on or off, the tiers it targets, whether the user already sent the current survey, and whether the
//   frequency allows it: no survey sent within FrequencyInDays); POST api/survey (body: the survey URL
//   as a JSON string) records that the user sent it. The URL is this server's /external/{Site} page.
// - named surveys with questions (the onboarding quiz): GET surveys?surveyName= (questions and options),
//   GET surveys/status?surveyName= (completed by the user?), POST surveys (the answers, each to the
//   question it names; answers the pathway they point to) and GET pathway-suggestion (the user's
//   last onboarding suggestion).
//   Each option may name a pathway of Data/programs.json; the pathway most answers name wins, ties and
//   no votes going to the pathway listed first there.
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Request.SurveyLogController;
using BrisaRix.Portal.Shared.Responses.SurveyLogController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.Mvc;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class SurveyArea : IApiArea
{
    public sealed class SurveySeed
    {
        public PlatformSurvey PlatformSurvey { get; set; } = new();
        public List<SeedLog> SurveyLogs { get; set; } = [];
        public List<NamedSurvey> Surveys { get; set; } = [];
    }

    public sealed class PlatformSurvey
    {
        public bool Enabled { get; set; }
        public string Site { get; set; } = string.Empty;
        public string[] TargetUserRoles { get; set; } = [];
        public int FrequencyInDays { get; set; }
    }

    public sealed record SeedLog(string Username, string Site, int DaysAgo);

    public sealed class NamedSurvey
    {
        public string Name { get; set; } = string.Empty;
        public List<SeedQuestion> Questions { get; set; } = [];
    }

    public sealed class SeedQuestion
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public string QuestionText { get; set; } = string.Empty;
        public List<SeedOption> Options { get; set; } = [];
    }

    public sealed record SeedOption(int Id, int Order, string OptionText, string? PathwayUuid);

    public sealed record SurveyLogEntry(int UserId, string? Url, string Site, DateTime SentAt);

    public sealed record Submission(int UserId, string SurveyName, int[] OptionIds, string? PathwayUuid);

    public sealed class SurveyStore(SurveySeed seed, UserStore users)
    {
        public SurveySeed Seed { get; } = seed;
        public List<SurveyLogEntry> Logs { get; } = seed.SurveyLogs
            .Select(l => new SurveyLogEntry(users.FindByUsername(l.Username)?.Id ?? 0, null, l.Site, DateTime.UtcNow.AddDays(-l.DaysAgo))).ToList();
        public List<Submission> Submissions { get; } = [];

        public NamedSurvey? Find(string? name) => Seed.Surveys.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public void AddServices(IServiceCollection services) =>
        services.AddSingleton(sp => new SurveyStore(SeedData.Load<SurveySeed>("surveys"), sp.GetRequiredService<UserStore>()));

    public void MapEndpoints(IEndpointRouteBuilder endpoints)
    {
        var app = endpoints.MapGroup("").RequireAuthorization();

        app.MapGet("/" + SurveyControllerRoutes.GetSurveyLog(), (HttpContext ctx, SurveyStore store) => ForUser(ctx, user =>
        {
            var survey = store.Seed.PlatformSurvey;
            var url = SurveyUrl(ctx, survey.Site);
            lock (store)
            {
                var mine = store.Logs.Where(l => l.UserId == user.Id).ToList();
                return Results.Ok(new ResponseOfGetSurveyLog.SurveyLog
                {
                    SurveyEnabled = survey.Enabled,
                    SurveyUrl = url,
                    SurveyTargetUserRoles = survey.TargetUserRoles,
                    IsCurrentSurveySubmitted = mine.Any(l => l.Site == survey.Site),
                    SurveyEnabledByFrequency = !mine.Any(l => l.SentAt > DateTime.UtcNow.AddDays(-survey.FrequencyInDays)),
                });
            }
        }));

        app.MapPost("/" + SurveyControllerRoutes.AddSurveyLog(), (HttpContext ctx, [FromBody] string? surveyUrl, SurveyStore store) => ForUser(ctx, user =>
        {
            var site = store.Seed.PlatformSurvey.Site;
            // Only the current survey's page is a survey this server knows.
            if (surveyUrl != SurveyUrl(ctx, site)) return Results.BadRequest("Unknown survey URL.");
            lock (store) store.Logs.Add(new SurveyLogEntry(user.Id, surveyUrl, site, DateTime.UtcNow));
            return Results.Ok();
        }));

        app.MapGet("/" + SurveyControllerRoutes.GetSurveyStatus("x").Split('?')[0], (HttpContext ctx, string? surveyName, SurveyStore store) => ForUser(ctx, user =>
        {
            if (store.Find(surveyName) is not { } survey) return Results.NotFound();
            lock (store) return Results.Ok(new ResponseOfGetSurveyStatus { IsSurveyCompleted = store.Submissions.Any(s => s.UserId == user.Id && s.SurveyName == survey.Name) });
        }));

        app.MapGet("/" + SurveyControllerRoutes.GetAllQuestions("x").Split('?')[0], (string? surveyName, SurveyStore store) =>
            store.Find(surveyName) is not { } survey ? Results.NotFound() : Results.Ok(new ResponseOfGetQuestions
            {
                Questions = survey.Questions.OrderBy(q => q.Order).Select(q => new ResponseOfGetQuestions.Question
                {
                    Id = q.Id, Order = q.Order, QuestionText = q.QuestionText,
                    Options = q.Options.OrderBy(o => o.Order)
                        .Select(o => new ResponseOfGetQuestions.Option { Id = o.Id, Order = o.Order, QuestionId = q.Id, OptionText = o.OptionText }).ToList(),
                }),
            }));

        app.MapPost("/" + SurveyControllerRoutes.SubmitAnswers(), (HttpContext ctx, RequestOfSubmitAnswers body, SurveyStore store, ProgramCatalog programs) => ForUser(ctx, user =>
        {
            if (store.Find(body.SurveyName) is not { } survey) return Results.NotFound();
            var chosen = body.Answers.Select(a => survey.Questions.Where(q => q.Id == a.QuestionId).SelectMany(q => q.Options.Select(o => (Question: q, Option: o)))
                .FirstOrDefault(p => p.Option.Id == a.OptionId)).ToList();
            if (chosen.Any(c => c.Option == null)) return Results.BadRequest("An answer names a question, or an option of it, that the survey does not have.");
            if (chosen.Select(c => c.Question.Id).Distinct().Count() != survey.Questions.Count || chosen.Count != survey.Questions.Count)
                return Results.BadRequest("Every question needs exactly one answer.");

            var pathways = programs.OfType("Pathway").Select(p => p.Uuid).ToList();
            var votes = chosen.Select(c => c.Option.PathwayUuid).Where(pathways.Contains).ToList();
            var suggested = pathways.OrderByDescending(p => votes.Count(v => v == p)).FirstOrDefault();
            lock (store)
            {
                store.Submissions.RemoveAll(s => s.UserId == user.Id && s.SurveyName == survey.Name);
                store.Submissions.Add(new Submission(user.Id, survey.Name, chosen.Select(c => c.Option.Id).ToArray(), suggested));
            }
            return Results.Ok(new ResponseOfSubmitAnswers { PathwayUuid = suggested });
        }));

        app.MapGet("/" + SurveyControllerRoutes.GetPathwaySuggestion(), (HttpContext ctx, SurveyStore store) => ForUser(ctx, user =>
        {
            lock (store) return Results.Ok(new ResponseOfSubmitAnswers
            {
                PathwayUuid = store.Submissions.LastOrDefault(s => s.UserId == user.Id && s.SurveyName == SurveyLogConstants.Onboarding)?.PathwayUuid,
            });
        }));
    }

    private static string SurveyUrl(HttpContext ctx, string site) => Media.Url(ctx, $"external/{site}");

    private static IResult ForUser(HttpContext ctx, Func<StubUser, IResult> handle) =>
        ctx.CurrentUser() is { } user ? handle(user) : Results.Unauthorized();
}
