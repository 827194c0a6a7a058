/*
 * Banner list holding the id, image bytes, redirect URL and new-tab flag for each banner. The list
 * starts empty, and Empty is a single static instance.
 */
using System.Collections.Generic;

namespace BrisaRix.Portal.Shared.Responses.BannersController;

public class ResponseOfGetBanners
{
    public List<Banner> Banners { get; set; } = new List<Banner>();

    public static readonly ResponseOfGetBanners Empty = new ResponseOfGetBanners();

    public class Banner
    {
        public int Id { get; set; }
        public byte[] Image { get; set; }
        public string RedirectUrl { get; set; }
        public bool RedirectToNewTab { get; set; }
    }
}
