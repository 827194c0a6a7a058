/*
 * Pairs the one-time password and playback info that grant access to a live course recording; the
 * constructor sets both.
 */
namespace BrisaRix.Portal.Shared.Responses.ExternalCourseController;

public class ResponseOfGetLiveCourseRecordingAccess
{
    public string Otp { get; set; }
    public string PlayBackInfo { get; set; }

    public ResponseOfGetLiveCourseRecordingAccess(string otp, string playbackInfo)
    {
        Otp = otp;
        PlayBackInfo = playbackInfo;
    }
}
