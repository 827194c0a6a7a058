/*
 * Turns a profile image byte array into a string that can be used as an img src.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IImageProvider
{
    string GetProfileImageSrc(byte[] image);
}
