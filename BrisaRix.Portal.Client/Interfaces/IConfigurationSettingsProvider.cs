/*
 * Exposes read-only client settings: API and sign-in endpoints, external URLs, feature switches,
 * course identifiers, banner content and numeric values such as intervals and a discount
 * percentage. Every member is a getter, so consumers only read these values. The nested
 * BannerImage class pairs an image URL with a redirect URL and a flag for opening that target in a
 * new tab.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IConfigurationSettingsProvider
{
    string PortalApiUrl { get; }

    string AuthProviderAuthority { get; }

    string PortalClientId { get; }

    string AuthOriginUrl { get; }

    string Realm { get; }

    string DiscordIframeUrl { get; }

    string DiscordInvitationUrl { get; }

    string CtfUrl { get; }

    string CybersecurityOnlineTrainingUrl { get; }

    string EmailSupport { get; }

    bool AutoSetDiscordGuestName { get; }

    bool ShowCompanyAndLocationFiltersForJobs { get; }

    bool EnableAutoEnrollUsers { get; }

    bool EnableRedirectToSpanishCourses { get; }

    bool EnableSubscriptionModelFeat { get; }

    bool ShowRedLabelForCoupons { get; }

    bool EnableCoursesInProgressFromDashboard { get; }

    bool EnableLandingPageBanner { get; }

    int SessionPoolingIntervalInMinutes { get; }

    string JuiceShop { get; }

    string Caldera { get; }

    string AIJobSearch { get; }
    
    string AIToolsVideo { get; }

    /// <summary>
    /// A separate member from EmailSupport. ChatList compares chat emails against this one to
    /// decide whether a Pro user's support chat already exists.
    /// </summary>
    string SupportEmail { get; }
    
    string MasterclassCourseId { get; }
    
    string NetworkingEventsCourseId { get; }
    
    string FirstComputerFundamentalsLiveCourseId { get; }
    
    string SecondComputerFundamentalsLiveCourseId { get; }
    
    string[] LiveCoursesIds { get; }
    
    bool EnableVideoTutorialOnFirstLogin { get; }
    
    string VideoTutorialUrl { get; }
    
    bool EnableAnnouncementBanner { get; }
    
    int BannerSlideDurationInSeconds { get; }
    
    List<BannerImage> BannerImages { get; }
    
    string PacketAnalysisLiveCourseId { get; }
    
    int DiscountPercentOff { get; }

    public class BannerImage
    {
        public string ImageUrl { get; set; } = string.Empty;
        public string RedirectUrl { get; set; } = string.Empty;
        public bool RedirectToNewTab { get; set; }
    }
}
