// Stand-in for the portal REST API's feedback-report controller: POST api/feedbackreport/sendreport
// files a bug/feedback report from the signed-in user (kept in memory in FeedbackReports; the real
// service mails it to the team). A report missing its title, location or description is refused.
using BrisaRix.Portal.Shared.Request.FeedbackController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class FeedbackReports
{
    private readonly List<RequestSendFeedback> _reports = [];

    public void Add(RequestSendFeedback report)
    {
        lock (_reports) _reports.Add(report);
    }

    public IReadOnlyList<RequestSendFeedback> All()
    {
        lock (_reports) return [.. _reports];
    }
}

public sealed class FeedbackArea : IApiArea
{
    public void AddServices(IServiceCollection services) => services.AddSingleton<FeedbackReports>();

    public void MapEndpoints(IEndpointRouteBuilder app) =>
        app.MapPost("/" + FeedbackRoutes.SendFeedbackReport(), (RequestSendFeedback body, HttpContext ctx, FeedbackReports reports) =>
        {
            if (ctx.CurrentUser() is not { } user) return Results.Unauthorized();
            if (new[] { body.IssueTitle, body.FeedbackLocation, body.Description }.Any(string.IsNullOrWhiteSpace))
                return Results.BadRequest("A report needs an issue title, where it was found and a description.");
            reports.Add(new RequestSendFeedback
            {
                SenderMail = user.Email,
                IssueTitle = body.IssueTitle.Trim(),
                FeedbackLocation = body.FeedbackLocation.Trim(),
                Description = body.Description.Trim(),
            });
            return Results.Ok();
        }).RequireAuthorization();
}
