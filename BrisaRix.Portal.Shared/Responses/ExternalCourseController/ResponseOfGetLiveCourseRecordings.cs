/*
 * Turns a paginated video listing into recording entries for one course. The total count is kept
 * as the caller supplies it rather than counted from the rows.
 */
using BrisaRix.Portal.Shared.ApiClients.VideoCipher;

namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfGetLiveCourseRecordings
{ 
    public static readonly ResponseOfGetLiveCourseRecordings Empty = new ResponseOfGetLiveCourseRecordings();
    public IEnumerable<LiveCourseRecording> LiveCourseRecordings { get; set; } = Enumerable.Empty<LiveCourseRecording>();
    public int RecordingsTotalCount { get; set; }

    public ResponseOfGetLiveCourseRecordings()
    {
        LiveCourseRecordings = Enumerable.Empty<LiveCourseRecording>();
    }

    public ResponseOfGetLiveCourseRecordings(
        VideosPaginated recordings, 
        string courseId,
        int recordingsTotalCount)
    {
        // Select is deferred, so rows are mapped only when LiveCourseRecordings is enumerated, and
        // each enumeration builds new recording and poster objects from the referenced
        // VideosPaginated. Length is taken as seconds, so 90 becomes a Duration of 1 minute 30
        // seconds.
        LiveCourseRecordings = recordings.Rows.Select(x => new LiveCourseRecording
        {
            RecordingId = x.Id,
            CourseId = courseId,
            Title = x.Title,
            UploadTimeAsUtc = x.UploadTimeAsUtcDate,
            Duration = TimeSpan.FromSeconds(x.Length),
            Description = x.Description,
            Status = x.Status,
            Tags = x.Tags.AsEnumerable(),
            Posters = x.Posters.Select(p => new LiveCourseRecording.Poster
            {
                PosterUrl = p.PosterUrl,
                Height = p.Height,
                Width = p.Width
            })
        });

        // This value is not derived from Rows, so it may differ from the number of mapped
        // recordings.
        RecordingsTotalCount = recordingsTotalCount;
    }

    public class LiveCourseRecording
    {
        /// <summary>
        /// Required members must be set in every object initializer, and the constructor's mapping
        /// sets all five.
        /// </summary>
        public required string RecordingId { get; init; }
        public required string CourseId { get; init; }
        public required string Title { get; init; }
        public required IEnumerable<Poster> Posters { get; init; }
        public required IEnumerable<string> Tags { get; init; }
        public DateTime UploadTimeAsUtc { get; init; }
        public TimeSpan Duration { get; init; }
        public string Description { get; init; }
        public string Status { get; init; }

        public class Poster
        {
            public required string PosterUrl { get; init; }
            public int Width { get; init; }
            public int Height { get; init; }
        }
    }
}
