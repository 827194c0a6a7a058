/*
 * Maps one page of the video host's listing. Rows, Tags and Posters start empty, so a page with no
 * rows or a video with no posters can be iterated without null checks.
 */
namespace BrisaRix.Portal.Shared.ApiClients.VideoCipher;

/// <summary>
/// One page of videos as the video host lists them.
/// </summary>
public class VideosPaginated
{
    public IEnumerable<Video> Rows { get; set; } = Enumerable.Empty<Video>();

    public class Video
    {
        /// <summary>
        /// Id, Title, Description and Status have no initializer, so each stays null when the
        /// listing omits it.
        /// </summary>
        public string Id { get; set; }
        public string Title { get; set; }
        public DateTime UploadTimeAsUtcDate { get; set; }
        public double Length { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public IEnumerable<string> Tags { get; set; } = Enumerable.Empty<string>();
        public IEnumerable<Poster> Posters { get; set; } = Enumerable.Empty<Poster>();
    }

    public class Poster
    {
        public string PosterUrl { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
