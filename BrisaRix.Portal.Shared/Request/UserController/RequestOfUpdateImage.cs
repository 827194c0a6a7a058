/*
 * Profile image update carrying the raw image bytes.
 */
namespace BrisaRix.Portal.Shared.Request.UserController;

public class RequestOfUpdateImage
{
    public byte[] ProfileImage { get; set; }
}
