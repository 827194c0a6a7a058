/*
 * Drives the call-to-action button of a live course card. Each time parameters arrive, it decides
 * whether the signed-in user may enroll. It then picks the button text and CSS class from the
 * course dates, the started and ended flags, and the user's registration state, read from an API
 * call and from client storage. On click it repeats the enrollment check, then opens the live
 * link, shows the registration dialog or goes to pricing.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Enums;
using ExternalCourseController = BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Pages.Student.Courses;

namespace BrisaRix.Portal.Client.Components.Events;

public partial class LiveEventCard : ComponentBase
{
    [Inject] private IStringLocalizer<LiveEventCard> Localizer { get; set; }

    [Inject] private IUserAuthHelper UserAuthHelper { get; init; }
    [Inject] private HttpClient HttpClient { get; init; }
    [Inject] private IJSRuntime JsRuntime { get; init; }

    [Inject]
    public NavigationManager NavManager { get; init; }

    [Inject] private IClientStorageManager ClientStorageManager { get; set; }
    [Inject] private IConfigurationSettingsProvider ConfigurationSettings { get; init; }

    [Parameter]
    public ExternalCourseController.ResponseOfGetSingleLiveCourse Course { get; set; }

    private string _courseButtonText = string.Empty;
    private string _courseButtonClass = string.Empty;
    private bool _isUserAllowedToEnroll;
    private string _userSubscriptionName = string.Empty;
    private const string RegistrationBtnKey = "RegisteredToEvent";

    private CourseRegisterDialogBox _liveCourseRegister;

    private string DefaultCourseButtonText => Localizer["Not Available"];
    private string DefaultCourseButtonClass => "btn btn-secondary disabled";

    private string _startDateLabelText = string.Empty;
    private string _startDateLabelClass = "d-none";

    protected override async Task OnInitializedAsync()
    {
        // Read once at initialization, so later parameter changes do not refresh it.
        _userSubscriptionName = UserAuthHelper.GetUserSubscriptionName();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter set, so a new Course re-evaluates the button and may issue
        // another registration request.
        await UpdateEnrollStatusButtonAsync();
    }

    public async Task OnCourseCardButtonClickAsync()
    {
        // An empty or null CoursePath throws before any enrollment check, so the click never
        // reaches the dialog or pricing in that case.
        if (string.IsNullOrEmpty(Course?.CoursePath))
        {
            throw new ApplicationException("Course path is not set. Cannot redirect to course.");
        }
        if (CanUserEnrollLiveCourse())
        {
            // Mirrors the status update: without both dates, the click only resets the button to
            // the disabled Not Available state.
            if (Course?.StartDate == null || Course?.EndDate == null)
            {
                _courseButtonText = DefaultCourseButtonText;
                _courseButtonClass = DefaultCourseButtonClass;
            }
            else if (Course?.HasStarted == true)
            {
                await JsRuntime.InvokeVoidAsync("open", Course.LiveEventLink, "_blank");
            }
            else
            {
                await _liveCourseRegister.ShowAsync();
            }
        }
        else
        {
            NavigateToPricing();
        }
    }

    private async Task UpdateEnrollStatusButtonAsync()
    {
        // Users who fail the enrollment check get an enabled upgrade button, and its click goes to
        // pricing.
        if (!CanUserEnrollLiveCourse())
        {
            _courseButtonText = Localizer["Upgrade to enroll"];
            _courseButtonClass = "btn btn-secondary";
        }
        else
        {
            _isUserAllowedToEnroll = true;
            // Order matters here. Missing dates win over the flags, and HasStarted is tested
            // before HasEnded, so a course with both flags set shows Start Now!.
            if (Course?.StartDate == null || Course?.EndDate == null)
            {
                _courseButtonText = DefaultCourseButtonText;
                _courseButtonClass = DefaultCourseButtonClass;
            }
            else if (Course?.HasStarted == true)
            {
                _courseButtonText = Localizer["Start Now!"];
                _courseButtonClass = "btn galrizo-btn-red";
            }
            else if (Course?.HasEnded == true)
            {
                _courseButtonText = Localizer["Event has ended"];
                _courseButtonClass = "btn btn-secondary disabled";
            }
            else
            {
                // The starting text from LiveCourses.GetCourseStartingText becomes the button text
                // once the user is registered, and the label text otherwise.
                var originalBtnText = "Registered";

                if ( Course?.StartDate != null)
                {
                    originalBtnText = LiveCourses.GetCourseStartingText(Course.StartDate.Value);
                }

                // Registration is looked up by course Name, while the local-storage check below
                // keys on Id.
                var isLoggedUserRegistered = await HttpClient.GetFromJsonAsync<bool>(ApiRouting.ZohoControllerRoutes.IsUserRegisteredRoute(Course.Name));

                //this is used to save every user registration click to local storage, so
                //to avoid a re-registration, disabling the register button.

                var courseRegisteredInStorage = await RegisteredLiveEventLocalStorage();

                // Either source counts as registered, so a stored click disables the button even
                // while the API still reports false.
                if (isLoggedUserRegistered || courseRegisteredInStorage)
                {
                    _courseButtonText = originalBtnText;
                    _courseButtonClass = DefaultCourseButtonClass;
                }
                else
                {
                    _startDateLabelText = originalBtnText;
                    _startDateLabelClass = string.Empty;
                    _courseButtonText = Localizer["Register Now"];
                    _courseButtonClass = "btn galrizo-btn-red";
                }
            }
        }
    }

    private bool CanUserEnrollLiveCourse()
    {
        bool isUserAllowedToRegister = false;

        if (Course == null)
        {
            return isUserAllowedToRegister;
        }

        // There are three ways to be allowed: the course is not invitation-only, its Id equals the
        // configured masterclass Id, or the user has a DistrictAdmin or SubscriptionTeacher role.
        // A null Course allows nothing.
        bool isLiveCourseFree = !Course.InvitationOnly;
        bool isMasterclass = Course.Id == ConfigurationSettings.MasterclassCourseId;

        if (isLiveCourseFree)
        {
            isUserAllowedToRegister = true;
        }
        else if (isMasterclass)
        {
            isUserAllowedToRegister = true;
        }
        else
        {
            isUserAllowedToRegister = UserAuthHelper.HasValidRole(UserRoles.DistrictAdmin, UserRoles.SubscriptionTeacher);
        }

        return isUserAllowedToRegister;
    }

    private async Task<bool> RegisteredLiveEventLocalStorage()
    {
        // The key is the constant prefix plus the Id, so Id 42 gives RegisteredToEvent42, and the
        // Id is also passed as the value to validate.
        var btnKey = RegistrationBtnKey + Course?.Id;
        
        return await ClientStorageManager.IsStoredItemValidAsync(btnKey, Course?.Id);
    }

    string TransformDate(DateTime? date)
    {
        if (!date.HasValue)
        {
            return Localizer["Current"];
        }
        
        var day = date.Value.Day;
        // Days 11 to 13 take th; other days use the last digit, so 22 gives nd and 3 gives rd.
        // MMMM yields the month name in the current culture.
        var suffix = day is 11 or 12 or 13 ? "th" : (day % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" };
        return $"{date.Value.ToString("MMMM")} {day}{suffix}"; // June 25th
    }

    private void NavigateToPricing()
    {
        NavManager.NavigateTo(ClientRouting.HomeWithUpgradeTabRoute);
    }
}
