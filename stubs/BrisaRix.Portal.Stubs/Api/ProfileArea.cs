// Stand-in for the portal REST API's user-profile and report controllers: profile properties
// (PUT api/user), the profile image, the dashboard/profile stats (GET api/user/userinfo), another
// student's profile (GET api/user/student?sub=) and the profile export as a PDF (GET api/report/profile).
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Request.UserController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Identity;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class ProfileArea : IApiArea
{
    /// <summary>
    /// Data/user-stats.json: announcements per language and each user's learning record. Badges come from
    /// the BadgeCatalog, the course in progress from the PortalCourseStore.
    /// </summary>
    public sealed class StatsSeed
    {
        public sealed class Announcement
        {
            public string Text { get; set; } = string.Empty;
            public string Date { get; set; } = string.Empty;
        }

        public sealed class Learner
        {
            public int UserId { get; set; }
            public int Points { get; set; }
            public int LabsDone { get; set; }
            public float CareerPathPercentage { get; set; }
        }

        public string DefaultLanguage { get; set; } = "en-US";
        public Dictionary<string, Announcement> Announcements { get; set; } = [];
        public int LabsCount { get; set; }
        public List<Learner> Learners { get; set; } = [];
    }

    public void AddServices(IServiceCollection services) => services.AddSingleton(_ => SeedData.Load<StatsSeed>("user-stats"));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapPut("/" + UserControllerRoutes.PutProfileProperties(), (RequestOfUpdateProperties body, HttpContext ctx, UserStore users) =>
        {
            if (string.IsNullOrWhiteSpace(body.FirstNames) || string.IsNullOrWhiteSpace(body.LastNames) || string.IsNullOrWhiteSpace(body.PhoneNumber))
                return Results.BadRequest("First names, last names and phone number are required.");
            static string? Handle(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
            var updated = ctx.CurrentSub() is { } sub ? users.Update(sub, u =>
            {
                u.FirstNames = body.FirstNames.Trim();
                u.LastNames = body.LastNames.Trim();
                u.PhoneNumber = body.PhoneNumber.Trim();
                u.Twitter = Handle(body.Twitter);
                u.GitHub = Handle(body.GitHub);
                u.LinkedIn = Handle(body.LinkedIn);
                u.Instagram = Handle(body.Instagram);
                u.Website = Handle(body.Website);
            }) : null;
            return updated == null ? Results.Unauthorized() : Results.Ok(updated.ToResponse());
        }).RequireAuthorization();

        app.MapPut("/" + UserControllerRoutes.PutProfileImage(), (RequestOfUpdateImage body, HttpContext ctx, UserStore users) =>
        {
            if (body.ProfileImage is not { Length: > 0 and <= 512000 })
                return Results.BadRequest("Expected an image of at most 512000 bytes.");
            var updated = ctx.CurrentSub() is { } sub ? users.Update(sub, u => u.ProfileImage = body.ProfileImage) : null;
            return updated == null ? Results.Unauthorized() : Results.Ok();
        }).RequireAuthorization();

        app.MapGet("/" + UserControllerRoutes.GetUserInfo(), (string? language, HttpContext ctx, UserStore users, StatsSeed stats, TokenIssuer tokens, BadgeCatalog badges, PortalCourseStore courses) =>
            ctx.CurrentUser() is { } user ? Results.Ok(Stats(user, language, users, stats, tokens, badges, courses)) : Results.Unauthorized())
            .RequireAuthorization();

        app.MapGet("/api/user/student", (string sub, UserStore users) =>
            users.FindBySub(sub) is { } student ? Results.Ok(student.ToResponse()) : Results.NotFound())
            .RequireAuthorization();

        app.MapGet("/" + ReportControllerRoutes.GetUserProfile, (HttpContext ctx, ProfileStore profiles) =>
            ctx.CurrentUser() is { } user ? Results.File(ProfileReport(user, profiles), "application/pdf", "profile.pdf") : Results.Unauthorized())
            .RequireAuthorization();
    }

    /// <summary>
    /// Rank by points among the learners who have any (0/0 for none, which the portal shows as N/A);
    /// online users are those who signed in within one access-token lifetime.
    /// </summary>
    private static ResponseOfGetUserStatsData Stats(StubUser user, string? language, UserStore users, StatsSeed stats, TokenIssuer tokens,
        BadgeCatalog badges, PortalCourseStore courses)
    {
        StoredCourse? inProgress;
        lock (courses) inProgress = courses.CourseInProgress(user.Sub);
        var all = users.All();
        var learner = stats.Learners.FirstOrDefault(l => l.UserId == user.Id) ?? new StatsSeed.Learner { UserId = user.Id };
        var ranked = stats.Learners.Where(l => l.Points > 0 && all.Any(u => u.Id == l.UserId)).ToList();
        var announcement = stats.Announcements.GetValueOrDefault(language ?? stats.DefaultLanguage)
            ?? stats.Announcements.GetValueOrDefault(stats.DefaultLanguage);
        var onlineSince = DateTimeOffset.UtcNow - tokens.AccessTokenLifetime;
        return new ResponseOfGetUserStatsData
        {
            ApproximateUserCount = all.Count,
            UserRank = learner.Points > 0 ? ranked.Count(l => l.Points > learner.Points) + 1 : 0,
            RankCount = learner.Points > 0 ? ranked.Count : 0,
            CareerPathPercentage = learner.CareerPathPercentage,
            LabsDone = learner.LabsDone,
            LabsCount = stats.LabsCount,
            BadgesAcquired = badges.AwardedTo(user.Username).Count(),
            BadgesCount = badges.Count,
            OnlineUsersCount = all.Count(u => u.LoginRecords.Any(t => t >= onlineSince)),
            CourseId = inProgress?.EdxCourseId,
            CourseName = inProgress?.CourseName,
            CoursePath = inProgress?.CoursePath,
            Announcement = announcement?.Text,
            LastAnnouncementDate = announcement?.Date,
        };
    }

    /// <summary>The stored profile as report lines: contact details, experience, certifications, skills.</summary>
    private static byte[] ProfileReport(StubUser user, ProfileStore profiles)
    {
        var lines = new List<(string Text, bool Heading)> { ($"{user.FirstNames} {user.LastNames}".Trim(), true) };
        void Line(string label, string? value) { if (!string.IsNullOrWhiteSpace(value)) lines.Add(($"{label}: {value}", false)); }
        Line("Email", user.Email);
        Line("Phone", user.PhoneNumber);
        Line("Twitter", user.Twitter);
        Line("LinkedIn", user.LinkedIn);
        Line("GitHub", user.GitHub);
        Line("Instagram", user.Instagram);
        Line("Website", user.Website);

        profiles.Use(user.Id, p =>
        {
            lines.Add(("Work Experience", true));
            foreach (var e in p.Experience.OrderByDescending(e => e.StartDate))
            {
                lines.Add(($"{e.Career} - {e.Place} ({e.ExperienceType})", false));
                lines.Add(($"{e.StartDate:MMM yyyy} - {(e.FinalDate is { } end ? end.ToString("MMM yyyy") : "Current")}", false));
                Line("Phone", e.CompanyPhoneNumber);
                lines.Add((e.Description, false));
            }
            lines.Add(("Certifications", true));
            lines.AddRange(p.Certifications.Select(c => ($"{CertificationCollection.Certifications[c.Id].Trim()} - No. {c.CertificationNumber}", false)));
            lines.Add(("Technical Skills", true));
            lines.Add((string.Join(", ", p.Skills.Where(SkillCollection.HardSkills.ContainsKey).Select(id => SkillCollection.HardSkills[id])), false));
            lines.Add(("Soft Skills", true));
            lines.Add((string.Join(", ", p.Skills.Where(SkillCollection.SoftSkills.ContainsKey).Select(id => SkillCollection.SoftSkills[id])), false));
            return 0;
        });
        return PdfWriter.Write(lines);
    }
}
