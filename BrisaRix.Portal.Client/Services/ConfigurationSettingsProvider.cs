/*
 * Exposes application settings as typed properties over IConfiguration, and each property reads
 * configuration again on every access. Keys with a colon address nested sections. Typed reads
 * convert the raw text, so a missing key yields null for strings, false for booleans and 0 for
 * integers unless a default is passed. Arrays and lists are bound through GetSection plus Get,
 * which yield null when the section is absent.
 */
using BrisaRix.Portal.Client.Interfaces;
using Microsoft.Extensions.Configuration;

namespace BrisaRix.Portal.Client.Services;

public class ConfigurationSettingsProvider : IConfigurationSettingsProvider
{
    private readonly IConfiguration _configuration;

    public ConfigurationSettingsProvider(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Reads PortalApi inside the HttpClientAuthorizedUrls section; a missing key gives null, not
    /// an empty string.
    /// </summary>
    public string PortalApiUrl => _configuration.GetValue<string>("HttpClientAuthorizedUrls:PortalApi");
    public string AuthProviderAuthority => _configuration.GetValue<string>("OpenIdConnectConfiguration:Authority");
    public string PortalClientId => _configuration.GetValue<string>("OpenIdConnectConfiguration:ClientId");
    public string AuthOriginUrl => _configuration.GetValue<string>("AuthOriginUrl");
    public string Realm => _configuration.GetValue<string>("Realm");
    public string DiscordIframeUrl => _configuration.GetValue<string>("DiscordIframeUrl:DiscordIframe");
    public string DiscordInvitationUrl => _configuration.GetValue<string>("ExternalLinks:DiscordInvitation");
    public string CtfUrl => _configuration.GetValue<string>("ExternalLinks:Ctf");
    public string JuiceShop => _configuration.GetValue<string>("ExternalLinks:JuiceShop");
    public string Caldera => _configuration.GetValue<string>("ExternalLinks:Caldera");
    public string AIJobSearch => _configuration.GetValue<string>("ExternalLinks:AIJobSearch");
    public string AIToolsVideo => _configuration.GetValue<string>("ExternalLinks:AIToolsVideo");
    public string CybersecurityOnlineTrainingUrl => _configuration.GetValue<string>("ExternalLinks:CybersecurityOnlineTrainingUrl");
    /// <summary>
    /// No default is passed, so an absent key reads as false; text that does not convert to bool
    /// makes GetValue throw.
    /// </summary>
    public bool AutoSetDiscordGuestName => _configuration.GetValue<bool>("DiscordIframeUrl:AutoSetDiscordGuestName");
    /// <summary>
    /// This flag, EnableRedirectToSpanishCourses and EnableSubscriptionModelFeat read as true when
    /// absent, so each feature stays on unless configuration sets it to false.
    /// </summary>
    public bool EnableAutoEnrollUsers => _configuration.GetValue<bool>("EnableAutoEnrollUsers", true);
    public bool EnableRedirectToSpanishCourses => _configuration.GetValue<bool>("EnableRedirectToSpanishCourses", true);
    /// <summary>
    /// An explicit false default, here and on the later flags, behaves the same as omitting the
    /// default.
    /// </summary>
    public bool EnableCoursesInProgressFromDashboard => _configuration.GetValue<bool>("EnableCoursesInProgressFromDashboard", false);
    public bool EnableSubscriptionModelFeat => _configuration.GetValue<bool>("EnableSubscriptionModelFeat", true);
    public bool ShowCompanyAndLocationFiltersForJobs => _configuration.GetValue<bool>("ShowCompanyAndLocationFiltersForJobs");
    public bool ShowRedLabelForCoupons => _configuration.GetValue<bool>("ShowRedLabelForCoupons");
    /// <summary>
    /// EmailSupport and SupportEmail read two distinct top-level keys, so each must be set on its
    /// own.
    /// </summary>
    public string EmailSupport => _configuration.GetValue<string>("EmailSupport");
    public bool EnableLandingPageBanner => _configuration.GetValue<bool>("EnableLandingPageBanner", false);
    /// <summary>
    /// Without a default, an absent key gives 0 minutes.
    /// </summary>
    public int SessionPoolingIntervalInMinutes => _configuration.GetValue<int>("SessionPoolingIntervalInMinutes");
    public string SupportEmail => _configuration.GetValue<string>("SupportEmail");
    public string MasterclassCourseId => _configuration.GetValue<string>("MasterclassCourseId");
    public string NetworkingEventsCourseId => _configuration.GetValue<string>("NetworkingEventsCourseId");
    public string FirstComputerFundamentalsLiveCourseId => _configuration.GetValue<string>("FirstComputerFundamentalsLiveCourseId");
    public string SecondComputerFundamentalsLiveCourseId => _configuration.GetValue<string>("SecondComputerFundamentalsLiveCourseId");
    public string PacketAnalysisLiveCourseId => _configuration.GetValue<string>("PacketAnalysisLiveCourseId");
    /// <summary>
    /// Binds the LiveCoursesIds array section; an absent section gives null rather than an empty
    /// array.
    /// </summary>
    public string[] LiveCoursesIds => _configuration.GetSection("LiveCoursesIds").Get<string[]>();
    public bool EnableVideoTutorialOnFirstLogin => _configuration.GetValue<bool>("EnableVideoTutorialOnFirstLogin", false);
    public string VideoTutorialUrl => _configuration.GetValue<string>("VideoTutorialUrl");
    /// <summary>
    /// All the survey settings live under the PlatformSurver section and are read by that exact key
    /// name.
    /// </summary>
    public bool EnableSurvey => _configuration.GetValue<bool>("PlatformSurver:Enabled",false);
    public string[] SurveyTargetUserRoles => _configuration.GetSection("PlatformSurver:TargetUserRoles").Get<string[]>();
    public string SurveyUrl => _configuration.GetValue<string>("PlatformSurver:ZohoSurveyUrl");
    public bool IsSurveyRequired => _configuration.GetValue<bool>("PlatformSurver:IsRequired",false);
    public bool EnableAnnouncementBanner => _configuration.GetValue<bool>("SlidingBanner:Enabled",false);
    /// <summary>
    /// Falls back to 3 seconds when the key is absent.
    /// </summary>
    public int BannerSlideDurationInSeconds => _configuration.GetValue<int>("SlidingBanner:SlideDurationInSeconds",3);
    /// <summary>
    /// Binds each entry under BannerImages to the BannerImage type nested in
    /// IConfigurationSettingsProvider, matching child keys to its property names; an absent section
    /// gives null.
    /// </summary>
    public List<IConfigurationSettingsProvider.BannerImage> BannerImages => _configuration.GetSection("SlidingBanner:BannerImages").Get<List<IConfigurationSettingsProvider.BannerImage>>();

    /// <summary>
    /// An absent key gives 0 percent off.
    /// </summary>
    public int DiscountPercentOff => _configuration.GetValue<int>("DiscountPercentOff");
}
