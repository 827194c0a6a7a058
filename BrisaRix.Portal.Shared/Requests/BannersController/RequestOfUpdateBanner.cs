/*
 * Banner update data: image bytes, a redirect URL and a new-tab flag.
 */
namespace BrisaRix.Portal.Shared.Requests.BannersController;

public class RequestOfUpdateBanner
{
    public byte[] Image { get; set; }
    public string RedirectUrl { get; set; }
    public bool RedirectToNewTab { get; set; }
}
