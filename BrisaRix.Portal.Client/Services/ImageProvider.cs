/*
 * Turns profile image bytes into an img source: null gives the bundled avatar path; otherwise it
 * returns a base64 PNG data URI.
 */
using BrisaRix.Portal.Client.Interfaces;

namespace BrisaRix.Portal.Client.Services;

public class ImageProvider : IImageProvider
{
    public string GetProfileImageSrc(byte[] image)
    {
        if (image == null)
        { 
            return "./img/avatar.png";
        }
        
        return "data: image/png; base64, " + Convert.ToBase64String(image);
    }
}
