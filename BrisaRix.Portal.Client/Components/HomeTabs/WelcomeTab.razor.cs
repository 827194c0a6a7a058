/*
 * A Blazor home-page tab, built by hand with a RenderTreeBuilder, that shows one set of cards to
 * users without a paid role and another to Premium, Elite and Pro members. OnInitializedAsync
 * first loads the enrolled course, then a pathway to resume, then the nearest live course. It
 * stores their titles and links in fields that the render methods read. The live course's
 * registration state, taken from a server check plus local storage, sets the button text and CSS
 * class, and an empty button text hides the live course card. Three dialogs are captured as
 * component references during rendering and opened by click handlers; the registration dialog
 * calls back into UpdateRegisterOnLiveEventButton.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Pages.Student.Courses;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.SurveyLogController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Radzen;
using BrisaRix.Portal.Client.Components.Home;
using Microsoft.AspNetCore.SignalR.Client;

namespace BrisaRix.Portal.Client.Components.HomeTabs;

public class WelcomeTab : ComponentBase
{
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it is set only once the component
    /// has rendered.
    /// </summary>
    private StudentSupportDialog _studentSupportDialogRef;

    private PremiumPlansDialogBox _premiumPlansDialogBoxRef;

    /// <summary>
    /// Captured in BuildRenderTree and opened by DisplayCourseRegisterDialogBoxAsync from the live
    /// course card's button.
    /// </summary>
    private CourseRegisterDialogBox _liveCourseRegister;
    
    private string _pathwayTitle = string.Empty;

    private string _pathwayLink = string.Empty;

    private string _courseTitle = string.Empty;

    private string _courseLink = string.Empty;

    private string _liveCourseTitle = string.Empty;
    
    private string _liveCourseLink = string.Empty;

    /// <summary>
    /// Full month name in the current culture, for example "March" under en-US; used in the free
    /// Masterclass card title.
    /// </summary>
    private string _monthName = string.Empty;

    /// <summary>
    /// Set only by UpdateRegisterOnLiveEventButton; while it is empty, both card sets leave out the
    /// live course card.
    /// </summary>
    private string _courseButtonText = string.Empty;

    /// <summary>
    /// "btn btn-secondary disabled" when the user is registered but the course has not started,
    /// otherwise empty.
    /// </summary>
    private string _courseButtonClass = string.Empty;

    /// <summary>
    /// Appended to the Career Guidance card wrapper's class while DisplaySessionDialogAsync is
    /// running.
    /// </summary>
    private string _loadingClass = string.Empty;

    /// <summary>
    /// Prefix joined with the live course Id to form the local storage key read by
    /// RegisteredLiveEventLocalStorage.
    /// </summary>
    private const string RegistrationBtnKey = "RegisteredToEvent";
    
    [Inject]
    private HttpClient HttpClient { get; init; }

    [Inject]
    private IStringLocalizer<WelcomeTab> Localizer { get; set; }
    
    [Inject]
    private IUserAuthHelper UserAuthHelper { get; init; }
    
    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; set; }

    [Inject]
    private IJSRuntime JsRuntime { get; init; }
    
    [Inject]
    private IClientStorageManager ClientStorageManager { get; set; }

    [Inject]
    public NavigationManager NavManager { get; set; }
    
    /// <summary>
    /// Stays null until GetNearestLiveCourseAsync returns. That method yields an empty instance
    /// rather than null when no course qualifies.
    /// </summary>
    private ResponseOfGetSingleLiveCourse LiveCourse { get; set; }

    internal ApiRouting.ExternalCourseControllerRoutes ExternalCourseControllerRoutes { get; set; } = new ApiRouting.ExternalCourseControllerRoutes();

    protected override async Task OnInitializedAsync()
    {
        _monthName = DateTime.Now.ToString("MMMM");
        // Requests a render before the first network call so the month name is available early.
        StateHasChanged();

        // The returned course is ignored here; the method writes _courseTitle and _courseLink
        // itself.
        await LoadCourseInProgressAsync();
        
        // Null when every lookup finds nothing or throws; the title then becomes null and the link
        // an empty string.
        var pathwayResponse = await LoadPathwayInProccessAsync();
        _pathwayTitle = pathwayResponse?.Title;
        _pathwayLink = pathwayResponse != null ? ClientRouting.PathwaysUuid(pathwayResponse.Uuid) : string.Empty;
        
        StateHasChanged();
        LiveCourse = await GetNearestLiveCourseAsync();
        
        // An empty instance from GetNearestLiveCourseAsync also passes this check, so its Name and
        // CoursePath are copied. UpdateRegisterOnLiveEventButton then decides from its dates
        // whether a button is shown.
        if (LiveCourse != null)
        {
            _liveCourseTitle = LiveCourse.Name;
            _liveCourseLink = LiveCourse.CoursePath;
            // No explicit render follows; the render Blazor performs once OnInitializedAsync
            // completes picks up the new button text.
            await UpdateRegisterOnLiveEventButton();
        }
    }

    private async Task DisplayPremiumPlanDialogBoxAsync()
    {
        await _premiumPlansDialogBoxRef?.ShowAsync();
    }

    private async Task ShowSessionDialogAsync()
    {
        await _studentSupportDialogRef.GetUserSupport();
    }
    
    private async Task DisplayCourseRegisterDialogBoxAsync()
    {
        await _liveCourseRegister.ShowAsync();
        StateHasChanged();
    }

    private async Task DisplaySessionDialogAsync()
    {
        // Blazor re-renders when this event handler first yields, so the class shows while the
        // support dialog call is pending.
        _loadingClass = "loading-mouse";
        
        // Members with a Premium, Elite or Pro role get the dialog; everyone else is sent to the
        // upgrade tab.
        if (UserAuthHelper.HasValidRole(UserRoles.PREMIUM_USER_CLIENT, UserRoles.ELITE_USER_CLIENT, UserRoles.PRO_USER_CLIENT))
        {
            await ShowSessionDialogAsync();
        }
        else
        {
            NavigateToPricing();
        }
        _loadingClass = string.Empty;
        StateHasChanged();
    }
    
    private async Task AccessCareerFlowAsync()
    {
        if (UserAuthHelper.HasValidRole(UserRoles.PREMIUM_USER_CLIENT, UserRoles.ELITE_USER_CLIENT, UserRoles.PRO_USER_CLIENT))
        {
            // Calls the browser's window.open with the configured URL and "_blank", so the target
            // opens in a new tab.
            await JsRuntime.InvokeVoidAsync("open", SettingsProvider.AIJobSearch, "_blank");
        }
        else
        {
            NavigateToPricing();
        }
        
        StateHasChanged();
    }

    private void NavigateToPricing()
    {
        NavManager.NavigateTo(ClientRouting.HomeWithUpgradeTabRoute);
    }

    /// <summary>
    /// Tries three sources in order: the user's in-process pathways, then a pathway suggested by
    /// the onboarding survey, then the first pathway of the general list. Any exception along the
    /// way gives null.
    /// </summary>
    public async Task<ResponseOfGetPrograms.Program> LoadPathwayInProccessAsync()
    {
        try
        {
            // First try to get pathways in process
            var existingPathways = await HttpClient
                .GetFromJsonAsync<ResponseOfGetPrograms>(ApiRouting.ExternalCourseControllerRoutes.GetPathwaysInProcess());

            // Takes the first in-process pathway in the order the server returns them.
            if (existingPathways?.Programs?.Any() == true)
            {
                return existingPathways.Programs.First();
            }

            // If no pathways in process, check for survey-based suggestion
            var suggestedPathwayUuid = await GetOnboardingPathwaySuggestion();
            // A suggestion exists only when the onboarding survey is completed, as checked in
            // GetOnboardingPathwaySuggestion.
            if (!string.IsNullOrEmpty(suggestedPathwayUuid))
            {
                var suggestedPathway = await HttpClient
                    .GetFromJsonAsync<ResponseOfGetPrograms.Program>(
                        ApiRouting.ExternalCourseControllerRoutes.GetSingleProgram(suggestedPathwayUuid));
                return suggestedPathway;
            }

            // Fall back to the first available pathway
            var fallbackPathway = await HttpClient
                .GetFromJsonAsync<ResponseOfGetPrograms>(
                    ExternalCourseControllerRoutes.GetPathways());
            // Null when the fallback list is missing or empty.
            return fallbackPathway?.Programs?.FirstOrDefault();
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the suggested pathway UUID, or null when the survey status is missing, the survey is
    /// not completed, or either request throws.
    /// </summary>
    private async Task<string> GetOnboardingPathwaySuggestion()
    {
        try
        {
            var surveyStatus = await HttpClient.GetFromJsonAsync<ResponseOfGetSurveyStatus>(
                ApiRouting.SurveyControllerRoutes.GetSurveyStatus("onboarding"));

            // "!= true" treats a null status object and a null or false flag all as not completed.
            if (surveyStatus?.IsSurveyCompleted != true)
            {
                return null;
            }

            var response = await HttpClient.GetFromJsonAsync<ResponseOfSubmitAnswers>(
                ApiRouting.SurveyControllerRoutes.GetPathwaySuggestion());

            return response?.PathwayUuid;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error in GetOnboardingPathwaySuggestion: {ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// The title and link fields are set only when the response has a non-null Id. The link is
    /// built from EdxCourseId, not from Id.
    /// </summary>
    private async Task<ResponseOfGetPortalExternalCourses.Course> LoadCourseInProgressAsync()
    {
        try
        {
            var response = await HttpClient
                .GetFromJsonAsync<ResponseOfGetPortalExternalCourses.Course>(ApiRouting.PortalCoursesControllerRoutes.GetEnrolledCourse());

            if (response?.Id is not null)
            {
                _courseTitle = response.CourseName;
                _courseLink = ClientRouting.CourseById(response.EdxCourseId);
                
                // Renders right away so the course card fills in before the slower pathway lookups
                // finish.
                StateHasChanged();
                return response;
            }
        }
        catch (Exception)
        {
            return null;
        }
        
        return null;
    }

    public async Task<ResponseOfGetSingleLiveCourse> GetNearestLiveCourseAsync()
    {
        // ToHashSet drops duplicate ids, so each course is requested once; a null provider or list
        // gives null.
        var liveCourseIds = SettingsProvider?.LiveCoursesIds?.ToHashSet();

        if (liveCourseIds == null || !liveCourseIds.Any())
        {
            // Returns an empty instance, not null, when no live course ids are configured.
            return new ResponseOfGetSingleLiveCourse();
        }
        
        var liveCourses = new List<ResponseOfGetSingleLiveCourse>();
        
        // Requests run one after another; a failed request is logged and skipped so the other
        // courses still load.
        foreach (var courseId in liveCourseIds)
        {
            try
            {
                var course = await HttpClient.GetFromJsonAsync<ResponseOfGetSingleLiveCourse>(
                    ApiRouting.ExternalCourseControllerRoutes.GetLiveCourse(courseId));
            
                if (course is not null)
                {
                    liveCourses.Add(course);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Failed to load course with ID {courseId}: {ex.Message}");
            }
        }
        
        // Example: at 10:00, a course that began at 09:00 with HasEnded false and one starting at
        // 11:00 both pass the filter, and ordering by StartDate picks the 09:00 one. A course
        // starting in the future passes whatever HasEnded holds.
        var currentDate = DateTime.Now;
        
        // Courses starting now or later, or already started and not yet ended, count, earliest
        // first. A null StartDate is dropped. The comparison uses local time on both sides.
        return liveCourses
            .Where(c => c.StartDate >= currentDate || (c.StartDate != null && c.HasEnded == false))
            .OrderBy(c => c.StartDate)
            .FirstOrDefault() ?? new ResponseOfGetSingleLiveCourse();
    }

    /// <summary>
    /// Runs after initialization and again as the registration dialog's OnEventRegister callback.
    /// It leaves the button fields unchanged unless both dates are present and HasEnded is exactly
    /// false. On first load that keeps the button text empty, so the live card stays hidden.
    /// </summary>
    private async Task UpdateRegisterOnLiveEventButton()
    {
        if (LiveCourse == null || LiveCourse.StartDate == null || LiveCourse.EndDate == null || LiveCourse.HasEnded == null || LiveCourse.HasEnded != false)
        {
            return;
        }
    
        bool hasRegistered;
        try
        {
            // Registration is looked up on the server by the course Name; a failed request counts
            // as not registered.
            hasRegistered = await HttpClient.GetFromJsonAsync<bool>(ApiRouting.ZohoControllerRoutes.IsUserRegisteredRoute(LiveCourse.Name));
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Failed to check live course registration: {ex.Message}");
            hasRegistered = false;
        }
        // Local storage is checked as well, so either source alone marks the user as registered.
        var isRegisteredOnLocalStorage = await RegisteredLiveEventLocalStorage();
    
        if (hasRegistered || isRegisteredOnLocalStorage)
        {
            // Once the course has started, a registered user gets a "Start Now!" label and the
            // class is not changed here.
            if (LiveCourse.HasStarted == true)
            {
                _courseButtonText = Localizer["Start Now!"];
            }
            else
            {
                _courseButtonText = "Registered";

                if (LiveCourse.StartDate != null)
                {
                    // The start date is always present at this point because of the guard above,
                    // so the label comes from LiveCourses.GetCourseStartingText.
                    _courseButtonText = LiveCourses.GetCourseStartingText(LiveCourse.StartDate.Value);
                }
                
                _courseButtonClass = "btn btn-secondary disabled";
                // Only this branch requests a render; the others rely on the render after
                // OnInitializedAsync or the one after the event callback.
                StateHasChanged();
            }
        }
        else
        {
            _courseButtonText = Localizer["Register Now"];
            _courseButtonClass = string.Empty;
        }   
    }

    private async Task<bool> RegisteredLiveEventLocalStorage()
    {
        // For an Id of 42 the key is "RegisteredToEvent42".
        var storeKey = $"{RegistrationBtnKey}{LiveCourse.Id}";
        return await ClientStorageManager.IsStoredItemValidAsync(storeKey, LiveCourse.Id);
    }

    /// <summary>
    /// Lays out a nine-column area holding two AuthorizeViews and a three-column banner carousel,
    /// then places the three dialogs outside the row. Sequence numbers are fixed literals, and each
    /// builder method numbers its own frames from zero.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row welcome-tab-content d-flex container portal-container pt-5");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-lg-9 col-12 mb-3");

        // This view supplies only NotAuthorized, so only users with none of the four roles see the
        // free cards. A Company user is authorized here but not in the next view, which has no
        // NotAuthorized content, so that user sees neither card set.
        builder.OpenComponent<AuthorizeView>(6);
        builder.AddComponentParameter(7, "Roles", "Company, Premium, Elite, Pro");
        builder.AddComponentParameter(8, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => BuildFreeUserCards));
        builder.CloseComponent();

        builder.OpenComponent<AuthorizeView>(9);
        builder.AddComponentParameter(10, "Roles", "Premium, Elite, Pro");
        // The lambda ignores the authentication state and returns BuildMemberCards as the
        // fragment.
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment<AuthenticationState>)(context => BuildMemberCards));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-lg-3 col-12 mb-3");
        builder.OpenComponent<BannerCarousel>(14);
        builder.AddComponentParameter(15, "SlideDurationInSeconds", SettingsProvider.BannerSlideDurationInSeconds);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // The dialogs are rendered for every user, whatever their role, so the references exist
        // for any card's handler.
        builder.OpenComponent<StudentSupportDialog>(16);
        builder.AddComponentReferenceCapture(17, reference => _studentSupportDialogRef = (StudentSupportDialog)reference);
        builder.CloseComponent();

        builder.OpenComponent<PremiumPlansDialogBox>(18);
        builder.AddComponentReferenceCapture(19, reference => _premiumPlansDialogBoxRef = (PremiumPlansDialogBox)reference);
        builder.CloseComponent();

        builder.OpenComponent<CourseRegisterDialogBox>(20);
        // Passes the current LiveCourse, which is null in renders that happen before
        // GetNearestLiveCourseAsync returns.
        builder.AddComponentParameter(21, "Course", LiveCourse);
        // After a registration the dialog invokes this callback, which recomputes the button text
        // and class.
        builder.AddComponentParameter(22, "OnEventRegister", EventCallback.Factory.Create(this, UpdateRegisterOnLiveEventButton));
        builder.AddComponentReferenceCapture(23, reference => _liveCourseRegister = (CourseRegisterDialogBox)reference);
        builder.CloseComponent();
    }

    private void BuildFreeUserCards(RenderTreeBuilder builder)
    {
        // The same configured id serves as the card's Link and CourseId.
        var freeCourseId = SettingsProvider.FirstComputerFundamentalsLiveCourseId;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row col-12 lower-tab-section");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "p-0");
        // Click on the wrapper goes to the free live course's page; the card also gets the same ID
        // for its own enrolment button.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => NavManager.NavigateTo(ClientRouting.LiveCourseById(SettingsProvider.FirstComputerFundamentalsLiveCourseId))));
        builder.OpenComponent<HorizontalHomeCard>(5);
        builder.AddComponentParameter(6, "Title", (string)Localizer["Computer Fundamentals Course"]);
        builder.AddComponentParameter(7, "Description", (string)Localizer["Start your cybersecurity journey with our free course. Gain essential skills and knowledge to build a strong foundation without any cost."]);
        builder.AddComponentParameter(8, "Label", (string)Localizer["Enroll Now for Free"]);
        builder.AddComponentParameter(9, "Link", freeCourseId);
        builder.AddComponentParameter(10, "CourseId", freeCourseId);
        builder.AddComponentParameter(11, "EnrolmentButton", true);
        builder.CloseComponent();
        builder.CloseElement();

        // The monthly Masterclass card appears only once UpdateRegisterOnLiveEventButton has set a
        // label.
        if (!string.IsNullOrEmpty(_courseButtonText))
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "p-0");
            builder.OpenComponent<HorizontalHomeCard>(14);
            // Combines the month name with a localized suffix, for example "March's free
            // Masterclass".
            builder.AddComponentParameter(15, "Title", $"{_monthName}'s {Localizer["free Masterclass"]}");
            builder.AddComponentParameter(16, "Description", (string)Localizer["Join our free Masterclass of the Month and learn from top industry experts."]);
            builder.AddComponentParameter(17, "Label", _courseButtonText);
            builder.AddComponentParameter(18, "ButtonClickHandler", EventCallback.Factory.Create(this, DisplayCourseRegisterDialogBoxAsync));
            builder.AddComponentParameter(19, "RegisterButtonClass", _courseButtonClass);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "p-0");
        // The wrapper click runs AccessCareerFlowAsync, which applies its own role check and sends
        // users without a paid role to pricing.
        builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AccessCareerFlowAsync));
        builder.OpenComponent<HorizontalHomeCard>(23);
        builder.AddComponentParameter(24, "Title", (string)Localizer["Premium Career Guidance"]);
        builder.AddComponentParameter(25, "Description", (string)Localizer["Exclusive to our Premium Members. Book a 30-minute call with our experts for personalized career support and advice."]);
        builder.AddComponentParameter(26, "Label", (string)Localizer["Book a Call"]);
        builder.AddComponentParameter(27, "Deactivated", true);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildMemberCards(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row col-12 top-tab-section");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-6 mb-3 p-0 pe-md-2");
        builder.OpenComponent<RectangularHomeCard>(4);
        builder.AddComponentParameter(5, "Type", (string)Localizer["Pathways"]);
        builder.AddComponentParameter(6, "Title", (string)Localizer["Continue my Roadmap"]);
        // May be null when no pathway was found, and then the card gets no name.
        builder.AddComponentParameter(7, "Name", _pathwayTitle);
        builder.AddComponentParameter(8, "Description", (string)Localizer["Pick up where you left off and complete the [NAME] training program."]);
        builder.AddComponentParameter(9, "Label", (string)Localizer["Resume Learning"]);
        builder.AddComponentParameter(10, "Link", _pathwayLink);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "col-md-6 mb-3 p-0 ps-md-2");
        builder.OpenComponent<RectangularHomeCard>(13);
        builder.AddComponentParameter(14, "Type", (string)Localizer["Courses"]);
        builder.AddComponentParameter(15, "Title", (string)Localizer["Complete my Course"]);
        builder.AddComponentParameter(16, "Name", _courseTitle);
        builder.AddComponentParameter(17, "Description", (string)Localizer["Continue studying [NAME] right where you left off."]);
        builder.AddComponentParameter(18, "Label", (string)Localizer["Resume Course"]);
        // Empty unless LoadCourseInProgressAsync found an enrolled course with a non-null Id.
        builder.AddComponentParameter(19, "Link", _courseLink);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "row col-12 lower-tab-section");

        if (!string.IsNullOrEmpty(_courseButtonText))
        {
            // TrimEnd removes trailing whitespace from the title so it runs straight into the
            // localized closing sentence.
            var liveCourseDescription = string.Format("{0} {1}{2}",
                Localizer["Improve your cybersecurity skills with our upcoming live class on "],
                _liveCourseTitle.TrimEnd(),
                Localizer[". Register now and save your seat!"]);

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "p-0");
            builder.OpenComponent<HorizontalHomeCard>(24);
            builder.AddComponentParameter(25, "Title", _liveCourseTitle);
            builder.AddComponentParameter(26, "Description", liveCourseDescription);
            builder.AddComponentParameter(27, "Label", _courseButtonText);
            builder.AddComponentParameter(28, "ButtonClickHandler", EventCallback.Factory.Create(this, DisplayCourseRegisterDialogBoxAsync));
            builder.AddComponentParameter(29, "RegisterButtonClass", _courseButtonClass);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(30, "div");
        // _loadingClass is appended to the fixed "p-0" class, giving "p-0 loading-mouse" while the
        // session dialog is loading.
        builder.AddAttribute(31, "class", "p-0 " + _loadingClass);
        builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DisplaySessionDialogAsync));
        builder.OpenComponent<HorizontalHomeCard>(33);
        builder.AddComponentParameter(34, "Title", (string)Localizer["Career Guidance"]);
        builder.AddComponentParameter(35, "Description", (string)Localizer["Book a 30-minute call with our experts for personalized career support and advice."]);
        builder.AddComponentParameter(36, "Label", (string)Localizer["Book a Call"]);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "p-0");
        // Members with a paid role get the configured job-search URL in a new tab through
        // AccessCareerFlowAsync.
        builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AccessCareerFlowAsync));
        builder.OpenComponent<HorizontalHomeCard>(40);
        builder.AddComponentParameter(41, "Title", (string)Localizer["AI Job Search"]);
        builder.AddComponentParameter(42, "Description", (string)Localizer["Speed up your job search with our latest AI feature. Optimize your resume, track job opportunities, applications, notes, and more. All from a single dashboard!"]);
        builder.AddComponentParameter(43, "Label", (string)Localizer["Land a Job"]);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
