// Stand-in for the portal REST API's external-courses controller, live-course part: a live course
// (anonymous too), its meeting link (text), the recordings of one course and of all live events
// (paged, newest first), and the video host's one-time playback access to a recording, which only
// the paid tiers that may watch recordings (Premium = Bronze, Pro = Silver) are given.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using BrisaRix.Portal.Shared.Pagination;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.LiveEvents;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class LiveCoursesArea : IApiArea
{
    private static readonly string[] RecordingTiers = ["Premium", "Pro"];

    public void AddServices(IServiceCollection services) => services.AddSingleton(_ => LiveEventStore.LoadSeed());

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        var liveCourse = "/" + ExternalCourseControllerRoutes.GetLiveCourse("{id}");

        app.MapGet(liveCourse, (string id, LiveEventStore store) =>
            store.Find(id) is { } course ? Results.Ok(store.ToResponse(course)) : Results.NotFound());

        app.MapGet("/" + ExternalCourseControllerRoutes.GetLiveCourseMeetingLink("{id}"), (string id, LiveEventStore store) =>
            store.Find(id) is { MeetingLink.Length: > 0 } course ? Results.Text(course.MeetingLink) : Results.NotFound())
            .RequireAuthorization();

        app.MapGet(liveCourse + "/recordings", (string id, int? pageNumber, int? pageSize, LiveEventStore store) =>
            store.Find(id) is null
                ? Results.NotFound()
                : Results.Ok(Page(store.Recordings.Where(r => r.CourseId == id).ToList(), pageNumber, pageSize)))
            .RequireAuthorization();

        app.MapGet("/" + ExternalCourseControllerRoutes.ExternalCourseRoot() + "/events-recordings", (int? pageNumber, int? pageSize, LiveEventStore store) =>
            Results.Ok(Page(store.Recordings, pageNumber, pageSize)))
            .RequireAuthorization();

        app.MapGet("/" + ExternalCourseControllerRoutes.GetLiveCourseRecordingAccess("{recordingId}"), (string recordingId, HttpContext ctx, LiveEventStore store) =>
        {
            var recording = store.Recordings.FirstOrDefault(r => r.Id == recordingId);
            if (recording == null) return Results.NotFound();
            if (ctx.CurrentUser() is not { } user || !user.Roles.Any(RecordingTiers.Contains)) return Results.Forbid();
            var otp = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            var playbackInfo = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { videoId = recording.Id })));
            return Results.Ok(new ResponseOfGetLiveCourseRecordingAccess(otp, playbackInfo));
        }).RequireAuthorization();
    }

    /// <summary>PageNumber / PageSize with the recordings defaults and limits: page 1 of 4; a value below 1 keeps the default.</summary>
    private static ResponseOfGetLiveCourseRecordings Page(IReadOnlyCollection<LiveRecording> recordings, int? pageNumber, int? pageSize)
    {
        var paging = new RecordingsCoursesPaginationParameters { PageNumber = pageNumber ?? 0, PageSize = pageSize ?? 0 };
        return LiveEventStore.Page(recordings, paging.PageNumber, paging.PageSize);
    }
}
