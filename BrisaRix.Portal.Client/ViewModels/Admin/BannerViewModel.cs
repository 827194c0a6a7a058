/*
 * Client-side copy of a banner from the get-banners response, with a parameterless form for
 * building one by hand.
 */
using static BrisaRix.Portal.Shared.Responses.BannersController.ResponseOfGetBanners;

namespace BrisaRix.Portal.Client.ViewModels.Admin;

public class BannerViewModel
{
    public BannerViewModel()
    {
    }
    
    /// <summary>
    /// Copies each field, and Image keeps the same byte array reference, so changes to its bytes
    /// show in the response object too.
    /// </summary>
    public BannerViewModel(Banner banner)
    {
        Id = banner.Id;
        Image = banner.Image;
        RedirectUrl = banner.RedirectUrl;
        RedirectToNewTab = banner.RedirectToNewTab;
    }
    
    public int Id { get; set; }
    public byte[] Image { get; set; }
    public string? RedirectUrl { get; set; }
    public bool RedirectToNewTab { get; set; }
  
}
