/*
 * Display model for a live course recording. It keeps the raw title and strips its file extension
 * on read, converts the UTC upload time to local time, and maps posters into its own Poster type.
 */
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetLiveCourseRecordings;

namespace BrisaRix.Portal.Client.ViewModels.LiveCourses
{
    public class LiveRecordingViewModel
    {
        private string title;

        public LiveRecordingViewModel(LiveCourseRecording recording)
        {
            RecordingId = recording.RecordingId;
            CourseId = recording.CourseId;
            Title = recording.Title;
            // Select is deferred, so Posters builds new Poster objects each time it is enumerated.
            Posters = recording.Posters.Select(x => new Poster(x.PosterUrl, x.Width, x.Height));
            Tags = recording.Tags;
            // ToLocalTime uses the time zone of the machine running the client.
            UploadTime = recording.UploadTimeAsUtc.ToLocalTime();
            Duration = recording.Duration;
            Description = recording.Description;
            Status = recording.Status;
        }
        public string RecordingId { get; init; }
        public string CourseId { get; init; }
        public string Title
        {
            // The stored title keeps its extension; only reads drop it.
            get => RemoveFileExtension(title); 
            init => title = value;
        }
        public IEnumerable<Poster> Posters { get; init; }
        public IEnumerable<string> Tags { get; init; }
        public DateTime UploadTime { get; init; }
        public TimeSpan Duration { get; init; }
        public string Description { get; init; }
        public string Status { get; init; }

        private string RemoveFileExtension(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            // Cuts at the last dot only: 'intro.part1.mp4' becomes 'intro.part1', 'notes' stays
            // unchanged, and '.mp4' becomes empty.
            var lastDotIndex = fileName.LastIndexOf(".");

            if (lastDotIndex >= 0)
            {
                return fileName.Substring(0, lastDotIndex);
            }

            return fileName;
        }

        public class Poster
        {
            public Poster(string posterUrl, int width, int height)
            {
                this.PosterUrl = posterUrl;
                this.Width = width;
                this.Height = height;
            }

            public string PosterUrl { get; set; }
            public int Width { get; init; }
            public int Height { get; init; }
        }
    }
}
