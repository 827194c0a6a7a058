// Stand-in for the portal's live-course records (edX live courses with their schedule and meeting
// link), the video host's library of class recordings, and the CRM's live-course registrations.
// Loaded from Data/live-courses.json and Data/live-recordings.json; registrations are kept per user.
using BrisaRix.Portal.Shared.ApiClients.VideoCipher;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;

namespace BrisaRix.Portal.Stubs.LiveEvents;

public sealed class LiveCourseRecord
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Number { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;

    /// <summary>Start relative to the stand-in's start-up, in hours (negative: already started); null = not scheduled.</summary>
    public double? StartsInHours { get; set; }
    public double DurationHours { get; set; }
    public string ImagePath { get; set; } = string.Empty;
    public string CoursePath { get; set; } = string.Empty;
    public string LiveEventLink { get; set; } = string.Empty;
    public string MeetingLink { get; set; } = string.Empty;
    public bool InvitationOnly { get; set; }
}

/// <summary>A video of the host's library, tagged with the live course it records.</summary>
public sealed class LiveRecording : VideosPaginated.Video
{
    public string CourseId { get; set; } = string.Empty;
}

public sealed class LiveEventStore
{
    private readonly object _gate = new();
    private readonly Dictionary<string, HashSet<string>> _registrations = new(); // user sub -> course ids
    private readonly DateTime _loadedAtUtc = DateTime.UtcNow;

    public LiveEventStore(IEnumerable<LiveCourseRecord> courses, IEnumerable<LiveRecording> recordings)
    {
        Courses = courses.ToList();
        Recordings = recordings.OrderByDescending(r => r.UploadTimeAsUtcDate).ToList();
    }

    public static LiveEventStore LoadSeed() =>
        new(SeedData.Load<List<LiveCourseRecord>>("live-courses"), SeedData.Load<List<LiveRecording>>("live-recordings"));

    public IReadOnlyList<LiveCourseRecord> Courses { get; }

    /// <summary>Newest first.</summary>
    public IReadOnlyList<LiveRecording> Recordings { get; }

    public LiveCourseRecord? Find(string id) => Courses.FirstOrDefault(c => c.Id == id);

    public ResponseOfGetSingleLiveCourse ToResponse(LiveCourseRecord course)
    {
        DateTime? start = course.StartsInHours is { } hours ? _loadedAtUtc.AddHours(hours) : null;
        return new ResponseOfGetSingleLiveCourse
        {
            Id = course.Id,
            Name = course.Name,
            Number = course.Number,
            Description = course.Description,
            StartDate = start,
            EndDate = start?.AddHours(course.DurationHours),
            ImagePath = course.ImagePath,
            CoursePath = course.CoursePath,
            LiveEventLink = course.LiveEventLink,
            InvitationOnly = course.InvitationOnly,
        };
    }

    public void Register(string sub, string courseId)
    {
        lock (_gate)
        {
            if (!_registrations.TryGetValue(sub, out var courses)) _registrations[sub] = courses = [];
            courses.Add(courseId);
        }
    }

    /// <summary>The CRM knows live courses by name, so this looks the user's registrations up by course name.</summary>
    public bool IsRegistered(string sub, string courseName)
    {
        lock (_gate)
            return _registrations.TryGetValue(sub, out var courses)
                && courses.Any(id => Find(id)?.Name == courseName);
    }

    /// <summary>One page of recordings, as the portal API answers it: the total counts every recording, ready or not.</summary>
    public static ResponseOfGetLiveCourseRecordings Page(IReadOnlyCollection<LiveRecording> recordings, int pageNumber, int pageSize)
    {
        var page = recordings.Skip((pageNumber - 1) * pageSize).Take(pageSize);
        return new ResponseOfGetLiveCourseRecordings
        {
            LiveCourseRecordings = page
                .SelectMany(r => new ResponseOfGetLiveCourseRecordings(new VideosPaginated { Rows = [r] }, r.CourseId, 0).LiveCourseRecordings)
                .ToList(),
            RecordingsTotalCount = recordings.Count,
        };
    }
}
