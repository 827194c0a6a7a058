/*
 * Carries the playback token pair for a video and builds the embedded player address from them;
 * Source inserts both values without URL encoding.
 */
namespace BrisaRix.Portal.Client.ViewModels.LiveCourses;

public class VideoViewModel
{
    public VideoViewModel(string otp, string playbackInfo)
    {
        this.Otp = otp;
        this.PlaybackInfo = playbackInfo;
    }

    public string Otp { get; init; }
    public string PlaybackInfo { get; init; }
    
    public string Source
    {
        get => $"https://player.vdocipher.com/v2/?otp={this.Otp}&playbackInfo={this.PlaybackInfo}";
    }
}
