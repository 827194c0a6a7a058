/*
 * Layout logic shared by portal pages. On init it subscribes to breadcrumb changes, starts a timer
 * that pings the maintain-session endpoint, and loads the live courses the layout links to.
 * Dispose undoes the subscription and the timer, so those steps stay paired. It redirects users
 * flagged for additional info, submits promotion codes under one reused idempotency key, and
 * defines the parameter object chat dialogs are opened with.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Chat;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Request.PaymentController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Radzen.Blazor;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Timers;
using System.Web;
using Timer = System.Timers.Timer;

namespace BrisaRix.Portal.Client.Shared;

public partial class CommonLayoutSection : ComponentBase, IDisposable
{
    private PremiumPlansDialogBox _premiumPlansDialogBoxRef = null!;
    private StudentSupportDialog _studentSupportDialogRef = null!;
    /// <summary>
    /// Created on the first non-empty promo submission and kept for the component's life, so every
    /// later submission, including a retry after an error, sends the same key.
    /// </summary>
    private string? _idempotencyKey;
    [Inject] private IConfigurationSettingsProvider SettingsProvider { get; set; } = null!;
    [Inject] private IStringLocalizer<CommonLayoutSection> Localizer { get; set; } = null!;
    [Inject] private HttpClient HttpClient { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; } = null!;
    [Inject] private IUserAuthHelper UserAuthHelper { get; set; } = null!;

    [Parameter] public RenderFragment Body { get; set; } = null!;
    [CascadingParameter] public ResponseOfGetUser? CurrentUser { get; set; }


    private List<ResponseOfGetSingleLiveCourse> _liveOnlineCourses = new();
    private bool IsSidebarCollapsed = true;
    private bool IsMobileResolution { get; set; }
    /// <summary>
    /// The logo shows when the sidebar is expanded, or always on mobile; a collapsed sidebar on
    /// desktop hides it.
    /// </summary>
    private bool IsLogoVisible => !IsSidebarCollapsed || IsMobileResolution;
    private NavMenu NavMenuRef { get; set; } = null!;
    /// <summary>
    /// Bound as CSS classes in markup: "d-none" hides an element and an empty string shows it, so
    /// the error text starts hidden.
    /// </summary>
    private string _hiddenInputClass = string.Empty;
    private string _errorMessageClass = "d-none";
    private string _errorMessage = string.Empty;
    private string _promoCode = string.Empty;
    private Timer? _pollingTimer;


    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.OnBreadcrumbChanged += OnBreadcrumbChanged;

        // Periodically calls the maintain-session endpoint so that the server keeps the session alive
        var pollingTimer = new Timer(TimeSpan.FromMinutes(SettingsProvider.SessionPoolingIntervalInMinutes).TotalMilliseconds);
        // The response is not inspected, so a failed ping is ignored and the timer keeps firing at
        // the configured interval.
        pollingTimer.Elapsed += async (sender, e) => await HttpClient.GetAsync($"/maintain-session");
        pollingTimer.Start();
        _pollingTimer = pollingTimer;
        
        await GetLiveOnlineCoursesAsync();
    }

    private async Task OnBreadcrumbChanged()
        => await InvokeAsync(StateHasChanged);

    public void Dispose()
    {
        BreadcrumbService.OnBreadcrumbChanged -= OnBreadcrumbChanged;
        // Removing the handler drops the service's reference to this component, and disposing the
        // timer stops the pings.
        _pollingTimer?.Dispose();
    }

    void OnSidebarStateChanged()
    {
        IsSidebarCollapsed = !IsSidebarCollapsed;
        StateHasChanged();
    }

    protected override void OnParametersSet()
    {
        // A null user counts as false. This runs on every parameter update, so the redirect
        // repeats while the flag stays set.
        if (CurrentUser?.ShouldSetAdditionalInfo ?? false)
        {
            Navigation.NavigateTo("/additionalinfo");
        }
    }

    private async Task GetLiveOnlineCoursesAsync()
    {
        // Courses are queried in this order: masterclass, networking events, then the configured
        // live courses. _liveOnlineCourses keeps that order, which decides the pick in
        // RedirectToLiveCourseOverview.
        List<string> liveCoursesIds = new()
        {
            SettingsProvider.MasterclassCourseId,
            SettingsProvider.NetworkingEventsCourseId 
        };

        liveCoursesIds.AddRange(SettingsProvider.LiveCoursesIds);

        foreach (var courseId in liveCoursesIds)
        {
            var apiResult = await HttpClient.GetAsync(ApiRouting.ExternalCourseControllerRoutes.GetLiveCourse(courseId));
            // A course whose request fails is skipped with no error shown. A null body becomes an
            // empty course object, which is still added.
            if (apiResult.IsSuccessStatusCode)
            {
                var courseOverview = await apiResult.Content.ReadFromJsonAsync<ResponseOfGetSingleLiveCourse>() ?? new ResponseOfGetSingleLiveCourse();
                _liveOnlineCourses.Add(new ResponseOfGetSingleLiveCourse
                {
                    Id = courseOverview.Id,
                    Name = courseOverview.Name,
                    CoursePath = courseOverview.CoursePath,
                    Description = courseOverview.Description,
                    EndDate = courseOverview.EndDate,
                    ImagePath = courseOverview.ImagePath,
                    InvitationOnly = courseOverview.InvitationOnly,
                    StartDate = courseOverview.StartDate,
                    LiveEventLink = courseOverview.LiveEventLink,
                });
            }
        }
    }

    private bool CourseIsLive(ResponseOfGetSingleLiveCourse course)
    {
        // Start is inclusive and end exclusive: for a 10:00–11:00 course, 10:00 counts as live and
        // 11:00 does not.
        return course.StartDate <= DateTime.UtcNow.ToLocalTime() && course.EndDate > DateTime.UtcNow.ToLocalTime();
    }

    private async Task RedirectToLiveCourseOverview()
    {
       // First throws when no loaded course is live, so this must only run when one is. If several
       // are live, the earliest in load order wins.
       var courseToShow =  _liveOnlineCourses.First(CourseIsLive);
       Console.WriteLine(courseToShow.LiveEventLink + courseToShow.Name);
       // Calls window.open with target _blank, opening the event link in a new tab.
       await JSRuntime.InvokeVoidAsync("open", courseToShow.LiveEventLink, "_blank");
       StateHasChanged();
    }


    private void NavigateToPricing()
    {
        Navigation.NavigateTo(ClientRouting.HomeWithUpgradeTabRoute);
    }

    void HidePromoCodeInput()
    {
        // Resets the input, hides the error and empties the code, but leaves _idempotencyKey
        // unchanged.
        _hiddenInputClass = string.Empty;
        _errorMessageClass = "d-none";
        _promoCode = string.Empty;
    }

    public async Task SendPromotionCodeAsync()
    {
        // Only null or empty input is rejected here; any other text is sent to the server.
        if (string.IsNullOrEmpty(_promoCode))
        {
            _errorMessageClass = string.Empty;
            _errorMessage = Localizer["White-space not allowed"];
        }
        else
        {
            if (string.IsNullOrEmpty(_idempotencyKey))
            {
                _idempotencyKey = Guid.NewGuid().ToString();
            }
            RequestOfPromotionCodeOnPortal requestOfPromotionCodeOnPortal = new()
            {
                Code = _promoCode,
                IdempotencyKey = _idempotencyKey
            };

            // The body is read as a string and parsed with Newtonsoft whatever the status code. A
            // null parse result falls back to ResponseOfManageSubscriptionOnPortal.Empty.
            var result = JsonConvert.DeserializeObject<ResponseOfManageSubscriptionOnPortal>(await (await HttpClient
                    .PostAsJsonAsync(ApiRouting.PaymentControllerRoutes.PostPromotionCode, requestOfPromotionCodeOnPortal))
                .Content.ReadAsStringAsync()) ?? ResponseOfManageSubscriptionOnPortal.Empty;

            // A returned code that differs from the entered one means the code was not found. The
            // string comparison is ordinal and case-sensitive.
            if (result.Code != _promoCode)
            {
                _errorMessageClass = string.Empty;
                _errorMessage = Localizer["This promotion code does not exist"];
            }
            else if (result.IsRequestedRoleSameAsCurrent)
            {
                _errorMessageClass = string.Empty;
                _errorMessage = Localizer["This promotion code applies a subscription you already have"];
            }
            else
            {
                _errorMessageClass = "d-none";
                HidePromoCodeInput();
                // sessionStorage is cleared before the forced navigation, which reloads the whole
                // app at the success page.
                await ClearSessionStorageAsync();
                Navigation.NavigateTo("/payment/success", true);
            }
        }
    }

    private async Task ClearSessionStorageAsync()
    {
        await JSRuntime.InvokeVoidAsync("sessionStorage.clear");
    }

    private async Task ShowSessionDialogAsync()
    {
       await _studentSupportDialogRef.GetUserSupport();
    }
    
    private async Task ToggleSidebar()
    {
        await NavMenuRef.ToggleNavMenu();
    }

    /// <summary>
    /// Arguments passed to IChatDialogService.OpenChatAsync. ChatId may be null, and
    /// ReloadComponent stays null when no callback is given.
    /// </summary>
    public class OpenChatParams
    {
        public OpenChatParams(int userId, string userSubject, string userName, int? chatId, byte[] profileImage, bool firstMessage = false, Action action = null)
        {
            UserId = userId;
            UserSubject = userSubject;
            UserName = userName;
            ChatId = chatId;
            ProfileImage = profileImage;
            FirstMessage = firstMessage;
            ReloadComponent = action;
        }

        public int UserId { get; set; }
        public string UserSubject { get; set; }
        public string UserName { get; set; }
        public int? ChatId { get; set; }
        public byte[] ProfileImage { get; set; }
        public bool FirstMessage { get; set; }
        public Action ReloadComponent { get; set; }
    }
}
