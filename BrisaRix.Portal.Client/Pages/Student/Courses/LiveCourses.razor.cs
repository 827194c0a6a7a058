/*
 * Builds the live-events page for students: it loads each configured live course, features the
 * earliest one that has not ended, lists the rest as cards and, for Student or Admin roles, lists
 * recordings that are ready to watch. OnInitializedAsync fills the course and recording state
 * through GetEventListingAsync. OnParametersSetAsync then works out the featured button's text and
 * style. Blazor only calls it once the initialization task has finished, so _nextLiveCourse is
 * already loaded. The render tree is built by hand and split into helper fragments, and the
 * registration dialog re-runs the button logic through its OnEventRegister callback.
 */
namespace BrisaRix.Portal.Client.Pages.Student.Courses;

using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.Events;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Extensions;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels.LiveCourses;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using ApiRouting = BrisaRix.Portal.Shared.Routing.ApiRouting;

[Layout(typeof(StudentLayout))]
[Route("/live-events")]
public class LiveCourses : ComponentBase
{
    [Inject]
    private IStringLocalizer<LiveCourses> Localizer { get; set; } = default!;

    [Inject]
    private IUserAuthHelper UserAuthHelper { get; init; } = default!;

    [Inject]
    private HttpClient HttpClient { get; init; } = default!;

    [Inject]
    private IHttpClientFactory HttpClientFactory { get; init; } = default!;

    [Inject]
    private IConfigurationSettingsProvider ConfigurationSettings { get; init; } = default!;

    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = null!;

    private string _userSubscriptionName = string.Empty;
    /// <summary>
    /// Instance used only for the recordings route; the per-course and registration routes are
    /// reached through static members instead.
    /// </summary>
    private ApiRouting.ExternalCourseControllerRoutes _externalCourseRoutes = new();
    private IEnumerable<LiveRecordingViewModel> _liveRecordingsViewModel = [];
    /// <summary>
    /// Starts with an empty Id rather than null, so the first render can read it safely.
    /// BuildRenderTree treats the empty Id as meaning no featured course.
    /// </summary>
    private ResponseOfGetSingleLiveCourse _nextLiveCourse { get; set; } = new() { Id = string.Empty, Name = string.Empty };
    private List<ResponseOfGetSingleLiveCourse> _liveOnlineCourses = [];
    private string _courseButtonText = string.Empty;
    private string _courseButtonClass = string.Empty;
    private string _startDateLabelText = string.Empty;
    /// <summary>
    /// Keeps the start-date label hidden; only the not-yet-registered branch of
    /// UpdateEnrollStatusButtonAsync clears it.
    /// </summary>
    private string _startDateLabelClass = "d-none";
    /// <summary>
    /// Prefix joined with the featured course Id to form the local-storage key checked in
    /// RegisteredLiveEventLocalStorage.
    /// </summary>
    private const string RegistrationBtnKey = "RegisteredToEvent";
    /// <summary>
    /// Stays true until GetEventListingAsync finishes, so BuildRenderTree shows skeleton
    /// placeholders instead of the empty-state message.
    /// </summary>
    private bool IsLoading = true;
    /// <summary>
    /// Filled by the component reference capture in BuildRenderTree, so it is only usable after the
    /// first render; OnCourseCardButtonClickAsync calls ShowAsync on it.
    /// </summary>
    private CourseRegisterDialogBox _liveCourseRegister = default!;

    [Inject]
    private IJSRuntime JsRuntime { get; init; } = default!;

    [Inject]
    public NavigationManager NavManager { get; init; } = default!;

    [Inject]
    private IClientStorageManager ClientStorageManager { get; set; } = default!;

    private string DefaultCourseButtonText => Localizer["Not Available"].Value;
    private string DefaultCourseButtonClass => "btn btn-secondary disabled";

    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.PageName = Localizer["Live Events"].Value;
        BreadcrumbService.PageUrl = ClientRouting.LiveEventsCoursesRoute;
        _userSubscriptionName = UserAuthHelper.GetUserSubscriptionName();
        await GetEventListingAsync();
    }

    protected override async Task OnParametersSetAsync()
    {
        await UpdateEnrollStatusButtonAsync();
    }

    private async Task GetEventListingAsync(int pageNumber = 0, int pageSize = 6)
    {
        // Starts from an empty list so the results reflect only the current configuration.
        _liveOnlineCourses = new List<ResponseOfGetSingleLiveCourse>();

        // ToHashSet drops repeated ids, so each course is requested once; the requests run one
        // after another.
        foreach (var courseId in ConfigurationSettings.LiveCoursesIds.ToHashSet())
        {
            // The try sits inside the loop, so a failing or unreadable course is logged and
            // skipped while the other ids are still fetched.
            try
            {
                var liveCourses = await HttpClient.GetHttpClient(UserAuthHelper, HttpClientFactory).GetFromJsonAsync<ResponseOfGetSingleLiveCourse>(
                    ApiRouting.ExternalCourseControllerRoutes.GetLiveCourse(courseId));
                if (liveCourses is not null)
                {
                    _liveOnlineCourses.Add(liveCourses);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        // Drops ended courses and sorts by StartDate; a null StartDate sorts before any date.
        // Example: A starts at 10:00, B has ended, C starts at 09:00, giving C then A.
        _liveOnlineCourses = _liveOnlineCourses
            .Where(liveCourse => liveCourse.HasEnded == false)
            .OrderBy(c => c.StartDate).ToList();

        var nextLiveCourse = _liveOnlineCourses.OrderBy(c => c.StartDate).FirstOrDefault();

        // When no course is left, _nextLiveCourse keeps its empty Id and the page falls back to
        // the loading or empty-state branch.
        if (nextLiveCourse is not null)
        {
            // The featured course is taken out of the list, so it does not also appear among the
            // cards.
            _liveOnlineCourses.Remove(nextLiveCourse);
            _nextLiveCourse = nextLiveCourse;
        }

        // Recordings are loaded only after the courses, so IsLoading stays true across both
        // fetches.
        _liveRecordingsViewModel = await GetLiveRecordingsAsync();

        IsLoading = false;

        // The listing is filled in after the awaits, so a re-render is requested to show it.
        StateHasChanged();
    }

    private async Task<IEnumerable<LiveRecordingViewModel>> GetLiveRecordingsAsync()
    {
        try
        {
            // Users without the Student or Admin role get an empty list without any request being
            // made.
            if(UserAuthHelper.HasValidRole(UserRoles.Student, UserRoles.Admin))
            {
                ResponseOfGetLiveCourseRecordings? recordings = await HttpClient
                .GetHttpClient(UserAuthHelper, HttpClientFactory)
                .GetFromJsonAsync<ResponseOfGetLiveCourseRecordings>(_externalCourseRoutes.GetRecordings());


                if(recordings is null)
                {
                    return [];
                }

                // Only recordings whose status is exactly "ready" are kept. The Select is
                // deferred, so view models are rebuilt each time the render enumerates the result.
                return recordings.LiveCourseRecordings
                    .Where(x => x.Status == "ready")
                    .Select(x => new LiveRecordingViewModel(x));
            }

            return new List<LiveRecordingViewModel>();
        }
        catch (Exception ex) 
        {
            Console.WriteLine(ex);
            return new List<LiveRecordingViewModel>();
        }
    }

    public async Task OnCourseCardButtonClickAsync()
    {
        // A missing CoursePath throws before any enrollment check, even for users who would be
        // sent to pricing.
        if (_nextLiveCourse?.CoursePath is null)
        {
            throw new ApplicationException("Course path is not set. Cannot redirect to course.");
        }
        if (CanUserEnrollLiveCourse())
        {
            if (_nextLiveCourse?.HasStarted ?? false)
            {
                // Once the event has started, the live link opens in a new browser tab through the
                // JavaScript window.open function; before that, the registration dialog is shown.
                await JsRuntime.InvokeVoidAsync("open", _nextLiveCourse.LiveEventLink, "_blank");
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

    private void NavigateToRecording(LiveRecordingViewModel recording)
    {
        // Recordings without an id do nothing on click apart from the re-render.
        if(recording.RecordingId is not null)
        {
            // Course id and title are escaped so characters such as & or spaces cannot break the
            // query string; a title "Q&A" becomes "Q%26A".
            string courseId = Uri.EscapeDataString(recording.CourseId);
            string title = Uri.EscapeDataString(recording.Title ?? string.Empty);
            NavManager.NavigateTo($"{ClientRouting.Recordings}?recordingId={recording.RecordingId}&courseId={courseId}&title={title}");
        }

        StateHasChanged();
    }

    private async Task UpdateEnrollStatusButtonAsync()
    {
        // Users who may not enroll always see the upgrade text, whatever the course's dates.
        if (CanUserEnrollLiveCourse() is false)
        {
            _courseButtonText = Localizer["Upgrade to enroll"].Value;
            _courseButtonClass = "btn btn-secondary";
        }
        else
        {
            // Without both a start and an end date, the button falls back to the disabled "Not
            // Available" state.
            if (_nextLiveCourse?.StartDate == null || _nextLiveCourse.EndDate == null)
            {
                _courseButtonText = DefaultCourseButtonText;
                _courseButtonClass = DefaultCourseButtonClass;
                return;
            }
            // Started is checked before ended, so a course flagged as both shows "Start Now!".
            // Each branch returns early, so the start-date label stays hidden.
            if (_nextLiveCourse?.HasStarted ?? false)
            {
                _courseButtonText = Localizer["Start Now!"].Value;
                _courseButtonClass = "btn galrizo-btn-red";
                return;
            }
            if (_nextLiveCourse?.HasEnded ?? false)
            {
                _courseButtonText = Localizer["Event has ended"].Value;
                _courseButtonClass = "btn btn-secondary disabled";
                return;
            }

            // Fallback text; it is replaced whenever StartDate is set, and by this point it always
            // is.
            var courseStartingText = "Registered";
            if (_nextLiveCourse?.StartDate is not null)
            {
                courseStartingText = GetCourseStartingText(_nextLiveCourse.StartDate.Value);
            }

            // Registration is checked both through the API and in local storage; a true from
            // either counts as registered.
            var isRegisteredInZoho = await HttpClient.GetFromJsonAsync<bool>(
                ApiRouting.ZohoControllerRoutes.IsUserRegisteredRoute(_nextLiveCourse.Name));
            var isRegisteredInLocalStorage = await RegisteredLiveEventLocalStorage();

            if (isRegisteredInZoho || isRegisteredInLocalStorage)
            {
                // Registered users get the start text on a disabled-looking button instead of a
                // register action.
                _courseButtonText = courseStartingText;
                _courseButtonClass = DefaultCourseButtonClass;
            }
            else
            {
                _startDateLabelText = courseStartingText;
                _startDateLabelClass = string.Empty;
                _courseButtonText = Localizer["Register Now"].Value;
                _courseButtonClass = "btn galrizo-btn-red";
            }
        }
    }

    public static string GetCourseStartingText(DateTime startDate)
    {
        // Formats as full month name, two-digit day and 12-hour time with AM/PM.
        var date = startDate.ToString("MMMM dd, hh:mm tt");
        string courseStartingText = string.Empty;
        // Both sides are converted to local time before comparing. Any start that is not in the
        // future gets the "Today at" text, whatever its day.
        if (startDate.ToLocalTime() > DateTime.UtcNow.ToLocalTime())
        {
            courseStartingText = $"Starts On {date}";
        }
        else
        {
            courseStartingText = $"Today at {startDate.ToShortTimeString()}";
        }

        return courseStartingText;
    }

    private bool CanUserEnrollLiveCourse()
    {
        bool isPremiumUser = false;

        // With no featured course, enrollment is refused.
        if (_nextLiveCourse is null)
        {
            return isPremiumUser;
        }

        // Public courses and the configured masterclass are open to everyone. Invitation-only
        // courses need the Student or Admin role.
        bool coursePublic = !_nextLiveCourse.InvitationOnly;
        bool isMasterClass = _nextLiveCourse.Id == ConfigurationSettings.MasterclassCourseId;

        if (coursePublic)
        {
            isPremiumUser = true;
        }
        else if (isMasterClass)
        {
            isPremiumUser = true;
        }
        else
        {
            isPremiumUser = UserAuthHelper.HasValidRole(UserRoles.Student, UserRoles.Admin);
        }

        return isPremiumUser;
    }

    private async Task<bool> RegisteredLiveEventLocalStorage()
    {
        // Example: course Id "42" gives the key "RegisteredToEvent42"; the Id is also passed as
        // the value the stored item is checked against.
        string key = RegistrationBtnKey + _nextLiveCourse?.Id;
        return await ClientStorageManager.IsStoredItemValidAsync(key, _nextLiveCourse?.Id);
    }

    private void NavigateToPricing()
    {
        NavManager.NavigateTo(ClientRouting.HomeWithUpgradeTabRoute);
    }

    private string TransformDate(DateTime? date)
    {
        // A null date shows the localized "Current" text instead of a date.
        if (date is null)
        {
            return Localizer["Current"].Value;
        }
        // Gives full weekday name, full month name and the day number with a "th" suffix.
        return $"{date.Value.ToString("dddd")}, {date.Value.ToString("MMMM")} {date.Value.Day}th";
    }

    private string TransformMinifiedDate(DateTime? date)
    {
        if (date is null)
        {
            return Localizer["Current"].Value;
        }
        // Same as TransformDate but with the abbreviated month name.
        return $"{date.Value.ToString("dddd")}, {date.Value.ToString("MMM")} {date.Value.Day}th";
    }
    private string TransformDateToTime(DateTime? date)
    {
        if (date is null)
        {
            return Localizer["Current"].Value;
        }
        // Shows only the hour and AM/PM with " EST" appended, with no time-zone conversion; 14:30
        // gives "02PM EST".
        return date.Value.ToString("hh") + date.Value.ToString("tt") + " EST";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals for each source position so Blazor's diff can match
        // nodes across renders; loop bodies reuse the same numbers on every pass.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container portal-container");
        builder.AddMarkupContent(4, "<h2>Upcoming <span class=\"highlight\">Live Events</span></h2>\n        ");
        builder.AddMarkupContent(5, "<p class=\"subtext my-4\">Join our upcoming live events and watch recorded sessions anytime. <strong>Stay ahead with the latest insights!</strong></p>");

        // The featured card wins. Otherwise placeholders show while loading, and after loading the
        // empty-state message appears only for users without the Student or Admin role.
        if (!string.IsNullOrEmpty(_nextLiveCourse.Id))
        {
            builder.AddContent(6, RenderNextLiveCourse);
        }
        else if (IsLoading)
        {
            builder.AddContent(7, RenderLoadingPlaceholders);
        }
        else if (!UserAuthHelper.HasValidRole(UserRoles.Student, UserRoles.Admin))
        {
            builder.OpenComponent<NoItems>(8);
            builder.AddComponentParameter(9, "Message", Localizer["There are no live events at the moment"].Value);
            builder.AddComponentParameter(10, "Url", "/home");
            builder.CloseComponent();
        }

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "upcoming-events my-4");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row");
        // Cards for the remaining upcoming courses; the container is rendered even when the list
        // is empty.
        foreach (var liveCourse in _liveOnlineCourses)
        {
            builder.OpenComponent<LiveEventCard>(15);
            builder.AddComponentParameter(16, "Course", liveCourse);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(17, "\n\n\n        ");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "row mt-4 mb-4");
        // The recordings block is added only when at least one ready recording exists.
        if (_liveRecordingsViewModel.Any())
        {
            builder.AddContent(20, RenderRecordings);
        }
        builder.CloseElement();

        builder.CloseElement();

        builder.AddMarkupContent(21, "\n    ");
        // The dialog is always rendered so the reference capture fills _liveCourseRegister. Its
        // OnEventRegister callback re-runs UpdateEnrollStatusButtonAsync to refresh the button.
        builder.OpenComponent<CourseRegisterDialogBox>(22);
        builder.AddComponentParameter(23, "Course", _nextLiveCourse);
        builder.AddComponentParameter(24, "OnEventRegister", EventCallback.Factory.Create(this, UpdateEnrollStatusButtonAsync));
        builder.AddComponentReferenceCapture(25, component => _liveCourseRegister = (CourseRegisterDialogBox)component);
        builder.CloseComponent();

        // Closes the outer row div opened at the start of BuildRenderTree.
        builder.CloseElement();
    }

    private void RenderNextLiveCourse(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "featured-live-event col-lg-10");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "featured-event-card");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "featured-date-time");
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", "badge-date");
        builder.AddMarkupContent(8, "<img src=\"./img/events/date-white.svg\"> ");
        // The badge uses the short date form and the body uses the long form, both from StartDate.
        builder.AddContent(9, TransformMinifiedDate(_nextLiveCourse.StartDate));
        builder.CloseElement();
        builder.AddMarkupContent(10, "\n                        ");
        builder.OpenElement(11, "span");
        builder.AddAttribute(12, "class", "badge-time");
        builder.AddMarkupContent(13, "<img src=\"./img/events/alarm.svg\"> ");
        builder.AddContent(14, TransformDateToTime(_nextLiveCourse.StartDate));
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(15, "\n                    ");
        builder.OpenElement(16, "h3");
        builder.AddAttribute(17, "class", "event-title");
        builder.AddContent(18, _nextLiveCourse.Name);
        builder.CloseElement();

        builder.AddMarkupContent(19, "\n                    ");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "row mb-4");
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "col-lg-4 col-md-6 col-sm-12 event-date");
        builder.AddMarkupContent(24, "<img src=\"./img/events/date.svg\">  ");
        builder.AddContent(25, TransformDate(_nextLiveCourse.StartDate));
        builder.CloseElement();
        builder.AddMarkupContent(26, "\n                        ");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "col-lg-4 col-md-6 col-sm-12 event-time");
        builder.AddMarkupContent(29, "<img src=\"./img/events/alarm.svg\">  ");
        builder.AddContent(30, TransformDateToTime(_nextLiveCourse.StartDate));
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(31, "\n                    ");
        builder.OpenElement(32, "p");
        builder.AddAttribute(33, "class", "event-description");
        builder.AddContent(34, _nextLiveCourse.Description);
        builder.CloseElement();

        builder.AddMarkupContent(35, "\n                    ");
        builder.OpenElement(36, "button");
        // Clicking runs OnCourseCardButtonClickAsync, which opens the event, shows registration or
        // goes to pricing.
        builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCourseCardButtonClickAsync));
        // The computed class comes first and the fixed red button classes are always appended
        // after it.
        builder.AddAttribute(38, "class", _courseButtonClass + " main__text__color btn galrizo-btn-red");
        builder.AddContent(39, _courseButtonText);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderLoadingPlaceholders(RenderTreeBuilder builder)
    {
        // One large skeleton stands in for the featured card, and three LoadingCourses stand in
        // for the cards row.
        builder.OpenComponent<SkeletonFigure>(0);
        builder.AddComponentParameter(1, "HeightCss", "20rem");
        builder.AddComponentParameter(2, "WidthCss", "85%");
        builder.AddComponentParameter(3, "AdditionalClasses", "mb-3");
        builder.CloseComponent();

        builder.AddMarkupContent(4, "\n            ");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row");
        builder.OpenComponent<LoadingCourses>(7);
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\n                ");
        builder.OpenComponent<LoadingCourses>(9);
        builder.CloseComponent();
        builder.AddMarkupContent(10, "\n                ");
        builder.OpenComponent<LoadingCourses>(11);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderRecordings(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h2>Recordings of <span class=\"highlight\">Past Events</span></h2>");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row");

        foreach (var recording in _liveRecordingsViewModel)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-lg-4 mb-4 col-md-6 col-sm-12");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "event-card");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "reco-event-date");
            builder.AddMarkupContent(9, "<img src=\"./img/events/date.svg\"> ");
            // A recording with no UploadTime shows the localized "Current" text instead of a date.
            builder.AddContent(10, TransformDate(recording?.UploadTime));
            builder.CloseElement();

            builder.AddMarkupContent(11, "\n                                ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "reco-event-title");
            builder.AddContent(14, recording?.Title);
            builder.CloseElement();

            builder.AddMarkupContent(15, "\n                                ");
            builder.OpenElement(16, "button");
            // C# gives each foreach iteration its own variable, so each button's lambda navigates
            // to the recording shown on that card.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateToRecording(recording!)));
            builder.AddAttribute(18, "class", "main__text__color btn galrizo-btn-red");
            builder.AddMarkupContent(19, "\n                                    Watch Recording\n                                ");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
