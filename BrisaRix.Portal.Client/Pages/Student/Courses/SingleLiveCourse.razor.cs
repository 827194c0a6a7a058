/*
 * Drives a student's page for one live event. When parameters arrive it loads the course, plus the
 * ready recordings for Bronze or Silver subscribers, then sets the main button's text and CSS
 * class from the user's tier, the schedule and their registration state. Clicking that button
 * opens the meeting link in a new tab, shows the registration dialog, or shows the premium-plans
 * dialog; a confirmed registration posts the course and switches the button to its registered
 * state. Either a server check or a one-minute local-storage entry counts as registered. Recording
 * access enrolls by email first or opens the course path directly, depending on a configuration
 * flag.
 */
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Extensions;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.LiveCourses;
using BrisaRix.Portal.Shared.Request.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Pages.Student.Courses;

[Layout(typeof(StudentLayout))]
public partial class SingleLiveCourse : ComponentBase
{
    private PremiumPlansDialogBox _becomePremiumDialogBoxRef = null!;
    private DialogBox _registerDialogBoxRef = null!;
    private DialogBox _registerConfirmationDialogBoxRef = null!;
    /// <summary>
    /// Set to true only by UpdateEnrollStatusButtonAsync, and only when CanUserEnrollLiveCourse
    /// passes.
    /// </summary>
    private bool _isUserAllowedToEnroll;
    /// <summary>
    /// Prefix of the local-storage key; the course id is appended, so course "42" uses
    /// "RegisteredToEvent42".
    /// </summary>
    private const string RegistrationBtnKey = "RegisteredToEvent";
    private int _currentPage;
    private int _totalRecordings;
    private IEnumerable<LiveRecordingViewModel> _liveRecordingsViewModel = Enumerable.Empty<LiveRecordingViewModel>();
    private HttpClient _unauthenticatedHttpClient = new();

    [Inject]
    private IStringLocalizer<SingleLiveCourse> Localizer { get; set; } = null!;

    [Inject] 
    private IHttpClientFactory HttpClientFactory { get; init; } = null!;

    [Inject] 
    private HttpClient HttpClient { get; init; } = null!;

    [Inject]
    private IConfigurationSettingsProvider ConfigurationSettingsProvider { get; init; } = null!;    

    [Inject] 
    private IUserAuthHelper UserAuthHelper { get; init; } = null!;    

    [Inject] 
    private IJSRuntime JsRuntime { get; init; } = null!;

    [Inject] 
    public NavigationManager Navigator { get; init; } = null!;

    [Inject] 
    private IClientStorageManager ClientStorageManager { get; set; } = null!;    

    [Parameter] 
    public string CourseId { get; set; } = string.Empty;

    [CascadingParameter]
    private ResponseOfGetUser? UserProperties { get; set; }

    
    protected ResponseOfGetSingleLiveCourse? Course { get; set; }


    private readonly List<MenuBreadcrumbViewModel> _menuItems = [];
    private string DefaultCourseButtonText => Localizer["Not Available"];
    private string DefaultCourseButtonClass => "btn btn-secondary disabled";
    private string _courseButtonText = string.Empty;
    private string _courseButtonClass = string.Empty;
    private string _startDateLabelText = string.Empty;
    /// <summary>
    /// The date label starts hidden with "d-none" and is shown only when the user can still
    /// register.
    /// </summary>
    private string _startDateLabelClass = "d-none";
    private string _userSubscriptionName = string.Empty;
    /// <summary>
    /// Page of recordings requested from the recordings route; it stays at 1 here.
    /// </summary>
    private int _pageIndex = 1;
    private ExternalCourseControllerRoutes _externalCourseRoutes = new();

    protected override void OnInitialized()
    {
        // Resets the breadcrumb trail to just the Events root; the course name is appended once
        // the course loads.
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Events"], "/events"));
        _courseButtonText = Localizer["Not Available"]; 
    }

    protected override async Task OnParametersSetAsync()
    {
        
        // Loads the course through the client returned by GetHttpClient, which depends on the
        // user's auth state; everything below reads Course.
        Course = await HttpClient.GetHttpClient(UserAuthHelper, HttpClientFactory).GetFromJsonAsync<ResponseOfGetSingleLiveCourse>(ExternalCourseControllerRoutes.GetLiveCourse(CourseId));

        _menuItems.Add(new MenuBreadcrumbViewModel(Course!.Name, null));          
                
        // Must be set before UpdateEnrollStatusButtonAsync, because CanUserEnrollLiveCourse reads
        // this field rather than asking the helper again.
        _userSubscriptionName = UserAuthHelper.GetUserSubscriptionName();
        var courseScheduleNotSet = !Course.StartDate.HasValue && !Course.EndDate.HasValue;

        // Recordings are requested whether or not the schedule is set; GetLiveRecordingsAsync
        // gates them on tier itself.
        _liveRecordingsViewModel = await GetLiveRecordingsAsync(CourseId);

        // With neither date set, anonymous users keep "Not Available"; for signed-in users
        // UpdateEnrollStatusButtonAsync sets it again.
        if (courseScheduleNotSet)
        {
            _courseButtonText = DefaultCourseButtonText;
        }        
                
        if (UserAuthHelper.IsUserAuthenticated())
        {
            await UpdateEnrollStatusButtonAsync();
        }
        
        StateHasChanged();
    }

    /// <summary>
    /// Only the Bronze and Silver subscription names pass; any other name, including empty, is
    /// refused.
    /// </summary>
    private bool ValidRoleToAccessRecording() =>
       new List<string>() { "Bronze", "Silver" }.Contains(UserAuthHelper.GetUserSubscriptionName());

    private async Task<IEnumerable<LiveRecordingViewModel>> GetLiveRecordingsAsync(string courseId)
    {
        try
        {
            if (ValidRoleToAccessRecording())
            {
                var coursesResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetLiveCourseRecordings>(_externalCourseRoutes.GetLiveCourseRecordings(courseId, _pageIndex));
                
                if (coursesResponse is null)
                {                    
                    return Enumerable.Empty<LiveRecordingViewModel>();
                }
                    
                // Keeps only recordings whose Status is exactly "ready". The Where and Select are
                // deferred, so they run when the page enumerates the result.
                return coursesResponse.LiveCourseRecordings.Where(x => x.Status == "ready").Select(x => new LiveRecordingViewModel(x));
            }

            return Enumerable.Empty<LiveRecordingViewModel>();
        }
        catch (Exception e)
        {
            // Any failure, such as a network or JSON error, is written to the console and yields
            // no recordings instead of breaking the page.
            Console.WriteLine(e);
            return Enumerable.Empty<LiveRecordingViewModel>();
        }
    }

    private async Task UpdateEnrollStatusButtonAsync()
    {
        if (CanUserEnrollLiveCourse())
        {
            _isUserAllowedToEnroll = true;
            // The checks run in order: missing date, started, ended, upcoming. A course with both
            // dates that has started shows "Start Now!" even if HasEnded is also true.
            if (Course?.StartDate is null || Course.EndDate is null)
            {
                _courseButtonText = DefaultCourseButtonText;
                _courseButtonClass = DefaultCourseButtonClass;
            }
            else if (Course.HasStarted is true)
            {                
                _courseButtonText = Localizer["Start Now!"];
                _courseButtonClass = "btn galrizo-btn-red";
            }                
            else if (Course.HasEnded is true)
            {
                _courseButtonText = Localizer["Event has ended"];
                _courseButtonClass = "btn btn-secondary disabled";
            }              
            else
            {
                var courseStartingText = GetCourseStartingText();
                // Registration is checked on the server by course name and in local storage;
                // either one alone marks the user as registered.
                var isUserAlreadyRegistered = await HttpClient.GetFromJsonAsync<bool>(ZohoControllerRoutes.IsUserRegisteredRoute(Course.Name));
                var registeredLiveEvent = await RegisteredLiveEventLocalStorage();
                if (isUserAlreadyRegistered || registeredLiveEvent)
                {
                    // Registered users see the start text on a disabled button, while unregistered
                    // users see it in the separate label beside "Register Now".
                    _courseButtonText = courseStartingText;
                    _courseButtonClass = DefaultCourseButtonClass;
                }
                else
                {
                    _startDateLabelText = courseStartingText;
                    _startDateLabelClass = string.Empty;
                    _courseButtonText = Localizer["Register Now"];
                    _courseButtonClass = "btn galrizo-btn-red";
                }
            }
        }
        else
        {
            _courseButtonText = Localizer["Upgrade to enroll"];
            _courseButtonClass = "btn btn-secondary";
        }
    }

    private string GetCourseStartingText()
    {
        // Formats the local start time, e.g. "March 05, 02:30 PM"; it is empty when there is no
        // start date.
        string courseStartDate = Course?.StartDate?.ToLocalTime().ToString("MMMM dd, hh:mm tt") ?? string.Empty;
        string dayString = string.Empty;
        
        // A future start gives "Starts On {0}". Any other start, including one already in the
        // past, falls to "Today at" plus the short local time.
        if(Course?.StartDate?.ToLocalTime() > DateTime.UtcNow.ToLocalTime())
        {
            dayString = Localizer["Starts On {0}", courseStartDate ?? string.Empty];
        }
        else
        {
            dayString = $"{Localizer["Today at"]} {Course?.StartDate?.ToLocalTime().ToShortTimeString()}";
        }        

        return dayString;
    }

    private bool RedirectsToMeeting()
    {
        // Gathers the masterclass, networking-events and configured live course ids, and returns
        // true when CourseId matches any of them.
        List<string> coursesWithMeeting = new()
        {
            ConfigurationSettingsProvider.MasterclassCourseId,
            ConfigurationSettingsProvider.NetworkingEventsCourseId
        };

        coursesWithMeeting.AddRange(ConfigurationSettingsProvider.LiveCoursesIds);

        return coursesWithMeeting.Any(id => id == CourseId);
    }

    public async Task OnCourseCardButtonClickAsync()
    {
        // The path is checked first, so a course without CoursePath throws even when the button
        // would open the meeting.
        if (Course?.CoursePath is null)
        {
            throw new ApplicationException("Course path is not set. Cannot redirect to course.");
        }
        
        if (CanUserEnrollLiveCourse())
        {            
            if (Course.StartDate is null || Course.EndDate is null)
            {                    
                _courseButtonText = DefaultCourseButtonText;
                _courseButtonClass = DefaultCourseButtonClass;
                return;
            }
            else if (Course.HasStarted is true)
            {
                // The meeting link is fetched as plain text and opened through JS window.open in a
                // new tab.
                _unauthenticatedHttpClient = HttpClientFactory.CreateClient("UnauthorizedPortalHttpClient");
                var liveCourseMeetingResponse = await HttpClient.GetStringAsync(ExternalCourseControllerRoutes.GetLiveCourseMeetingLink(CourseId));                
                await JsRuntime.InvokeVoidAsync("open", liveCourseMeetingResponse, "_blank");
                return;
            }
            else
            {
                // Every other case, including a course that has ended, shows the registration
                // dialog.
                _registerDialogBoxRef.Show();
                return;
            }
        }
        else
        {
            // Users who fail the tier check get the premium-plans dialog instead.
            await _becomePremiumDialogBoxRef.ShowAsync();
        }
    }


    private async Task RegisterUserToCourseAsync()
    {
        // Posts the whole Course as JSON. On a failed status nothing on the page changes and no
        // dialog closes.
        var response = await HttpClient.PostAsync(ZohoControllerRoutes.RegisterUserToLiveCourse(), JsonContent.Create(Course));

        if (response.IsSuccessStatusCode)
        {
            await _registerDialogBoxRef.CloseAsync();
            var courseText = GetCourseStartingText();
            _courseButtonText = courseText;
            _courseButtonClass = DefaultCourseButtonClass;
            _startDateLabelClass = "d-none";
            _registerConfirmationDialogBoxRef.Show();
            // Writes the local entry last, so for one minute RegisteredLiveEventLocalStorage
            // reports this course as registered.
            await StoreLiveEventAsync();
        }
    }

    private async Task<bool> RegisteredLiveEventLocalStorage()
    {
        var key = RegistrationBtnKey + CourseId;
        // Valid only while the entry under this key, stored with the course id as its value, has
        // not expired.
        return await ClientStorageManager.IsStoredItemValidAsync(key, CourseId);
    }

    private async Task StoreLiveEventAsync()
    {
        var key = RegistrationBtnKey + CourseId;
        // Stores the entry with a one-minute expiry.
        await ClientStorageManager.StoreItemWithExpiryAsync(key, CourseId, TimeSpan.FromMinutes(1));
    }

    public async Task OnAccessRecordingsButtonClickAsync()
    {
        // When the configuration flag is on, the user is enrolled by email first, then sent to the
        // course path if there is one.
        if (ConfigurationSettingsProvider.EnableAutoEnrollUsers)
        {
            await EnrollUserAsync();
        }
        else
        {
            await RedirectToCourseAsync();
        }
    }

    private bool CanUserEnrollLiveCourse()
    {
        var userCanEnrollBronzeSilverTier = false;

        if (Course is null)
        {
            return userCanEnrollBronzeSilverTier;
        }

        var allowedPremiumTier = new List<string>() { "Bronze", "Silver" }; 
        var allowedNetworkingEventTier = new List<string>() { "Bronze", "Silver" };

        var userSubscriptionLevel = _userSubscriptionName; 
        // Networking events are the networking-events course id or the packet-analysis live course
        // id.
        var isNetworkingEvent = Course.Id == ConfigurationSettingsProvider.NetworkingEventsCourseId || Course.Id == ConfigurationSettingsProvider.PacketAnalysisLiveCourseId;

        // Open courses admit everyone. An invitation-only course admits only Bronze or Silver,
        // e.g. "Gold" gets false and "Silver" gets true, whether or not it is a networking event.
        if (!Course.InvitationOnly)
        {
            userCanEnrollBronzeSilverTier = true;
        }
        else if(isNetworkingEvent)
        {
            userCanEnrollBronzeSilverTier = allowedNetworkingEventTier.Contains(userSubscriptionLevel);
        }
        else
        {
            userCanEnrollBronzeSilverTier = allowedPremiumTier.Contains(userSubscriptionLevel);
        }
 
        return userCanEnrollBronzeSilverTier;
    }

    public async Task RedirectToCourseAsync()
    {
        // Opens the course path in a new browser tab via JS window.open.
        await JsRuntime.InvokeVoidAsync("open", Course!.CoursePath, "_blank");
    }

    public async Task EnrollUserAsync()
    {
        // Enrolls a single email into a single course id with the "enroll" action, using the
        // cascaded user's email.
        var requestModel = new RequestOfEnrollEmails()
        {
            Action = "enroll",
            Courses = Course!.Id,
            Emails = UserProperties!.Email
        };

        await HttpClient.PostAsJsonAsync(ExternalCourseControllerRoutes.ExternalCourseRoot(), requestModel);

        // The redirect happens only after the enroll post completes, and only when the course has
        // a non-empty path.
        if (!string.IsNullOrEmpty(Course.CoursePath))
        {
            await RedirectToCourseAsync();
        }
    }

    public void RedirectToLogin()
    {
        Navigator.NavigateToLoginWithReturnUrl();
    }
}
