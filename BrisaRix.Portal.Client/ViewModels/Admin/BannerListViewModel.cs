/*
 * Wraps the list of banners for an admin view; it starts empty, so it is never null.
 */
namespace BrisaRix.Portal.Client.ViewModels.Admin;

public class BannerListViewModel
{
    public List<BannerViewModel> Banners { get; set; } = new List<BannerViewModel>();
}
