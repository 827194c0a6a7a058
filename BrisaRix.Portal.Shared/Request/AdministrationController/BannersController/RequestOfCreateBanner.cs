/*
 * New banner data: image bytes, a redirect URL and a new-tab flag.
 */
namespace BrisaRix.Portal.Shared.Request.AdministrationController.BannersController;

public class RequestOfCreateBanner
{
    public byte[] Image { get; set; }
    public string RedirectUrl { get; set; }
    public bool RedirectToNewTab { get; set; }
}
