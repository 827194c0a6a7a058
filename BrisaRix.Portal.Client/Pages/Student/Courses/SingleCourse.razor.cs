/*
 * Code-behind for the student page that shows one course at /courses/{courseId} inside the student
 * layout. On first initialization it loads the pathways list. Each time parameters are set, it
 * fetches the course by id and sends the user back to the course list if the course is missing, or
 * if it is paid and the user lacks a premium role. Helpers build localized completion text, list
 * up to three other courses, and enroll the current user by email before opening the course in a
 * new browser tab.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Extensions;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Client.Pages.Student.Courses;

[Layout(typeof(StudentLayout))]
[Route("/courses/{courseId}")]
public partial class SingleCourse : ComponentBase
{
    [Parameter] public string CourseId { get; set; } = string.Empty;
    [Inject] private IStringLocalizer<SingleCourse>   Localizer                { get; set; } = default!;
    [Inject] private HttpClient                       HttpClient               { get; init; } = default!;
    [Inject] private IHttpClientFactory               HttpClientFactory          { get; init; } = default!;
    [Inject] private IConfigurationSettingsProvider   ConfigurationSettingsProvider { get; init; } = default!;
    [Inject] private IUserAuthHelper                  UserAuthHelper           { get; init; } = default!;
    [Inject] private IJSRuntime                       JsRuntime                { get; init; } = default!;
    [Inject] public  NavigationManager                Navigator                { get; init; } = default!;

    /// <summary>
    /// Cascaded from the layout; EnrollUserAsync reads its Email with a null-forgiving operator, so
    /// it must be set before enrollment.
    /// </summary>
    [CascadingParameter] private ResponseOfGetUser? UserProperties { get; set; }
    [CascadingParameter] public Task<AuthenticationState>? AuthStateTask { get; set; }

    internal PortalCoursesControllerRoutes PortalCoursesControllerRoutes { get; set; } = new ();
    private readonly List<MenuBreadcrumbViewModel> _menuItems = new ();
    private string _courseButtonText = string.Empty;
    private string _courseButtonClass = string.Empty;
    private string _completionPercentText = string.Empty;
    private string _userSubscriptionName = string.Empty;

    internal ExternalCourseControllerRoutes ExternalCourseControllerRoutes { get; set; } = new ();
    protected ResponseOfGetPortalExternalCourses.Course? Course { get; set; }
    
    private PremiumPlansDialogBox _becomePremiumDialogBoxRef = default!;
    public ResponseOfGetPathways _responseOfGetPathways = ResponseOfGetPathways.Empty;
    private bool _isUserAllowedToEnroll;

    protected override async Task OnInitializedAsync()
    {
    
     // A null response is replaced by ResponseOfGetPathways.Empty, so the field is never left
     // null.
     var responseOfGetPathways = await HttpClient.GetFromJsonAsync<ResponseOfGetPathways>(
                    PortalCoursesControllerRoutes.GetPathways());
            _responseOfGetPathways = responseOfGetPathways ?? ResponseOfGetPathways.Empty;

    }

      protected override async Task OnParametersSetAsync()
    {
        // This runs on every parameter set, so moving to another course id reloads the course. It
        // uses the client returned by GetHttpClient rather than the injected HttpClient.
        var course = await HttpClient.GetHttpClient(UserAuthHelper, HttpClientFactory)
            .GetFromJsonAsync<ResponseOfGetPortalExternalCourses.Course>(
            PortalCoursesControllerRoutes.GetPortalCourseById(CourseId));
        Course = course;
        _userSubscriptionName = UserAuthHelper.GetUserSubscriptionName();

        if (Course == null)
        {
            Navigator.NavigateTo("/courses");
        }
        else
        {
            // A paid course is allowed only when HasValidRole returns true for the Premium and
            // PremiumPlus roles; otherwise the user goes back to the list.
            if (Course.IsPaid &&
                !UserAuthHelper.HasValidRole(UserRoles.Premium, UserRoles.PremiumPlus))
            {
                Navigator.NavigateTo("/courses");
            }
        }

        // Execution continues after NavigateTo, so the component still re-renders with the fetched
        // (possibly null) course.
        StateHasChanged();
    }

    public async Task<ResponseOfGetPortalExternalCourses?> LoadCoursesAsync(int pageIndex)
    {
        try
        {
            var response = await HttpClient
                .GetFromJsonAsync<ResponseOfGetPortalExternalCourses>(PortalCoursesControllerRoutes
                    .GetPortalCourses()) ?? ResponseOfGetPortalExternalCourses.Empty;
            
            // Drops the course being viewed, matched by EdxCourseId, and keeps the first three.
            // For example, five courses including this one leave four, and three are returned. A
            // null list stays null.
            response.ExternalCourses = response.ExternalCourses?.Where(x => x.EdxCourseId != Course?.EdxCourseId).Take(3).ToList();
            
            await InvokeAsync(StateHasChanged);
            
            return response;
        }
        catch (Exception)
        {
            // Any failure, such as a network or JSON error, yields an empty result instead of an
            // exception reaching the renderer.
            return ResponseOfGetPortalExternalCourses.Empty;
        }
    }

   
    private void SetCompletionPercentTextByState()
    {
        if (Course is not null)
        {
            // InProgress and Completed show the percentage, e.g. "40% completed" in the localized
            // wording. Every other state shows the localized "Not started".
            _completionPercentText = Course.CourseState switch
            {
                CourseStates.InProgress or CourseStates.Completed =>
                    $"{Course.CompletionPercent}% {Localizer["completed"]}",
                _ => (string)Localizer["Not started"],
            };
        }
    }

    

    public async Task RedirectToCourseAsync()
    {
        // Calls the browser's window.open through JS interop, targeting a new tab. Course must be
        // non-null here.
        await JsRuntime.InvokeVoidAsync("open", Course!.CoursePath, "_blank");
    }

    public async Task EnrollUserAsync()
    {
        // Posts an "enroll" action that pairs the course's EdxCourseId with the signed-in user's
        // email.
        var enrollmentRequest = new RequestOfEnrollEmails
        {
            Action = "enroll",
            Courses = Course!.EdxCourseId,
            Emails = UserProperties!.Email
        };
        await HttpClient.PostAsJsonAsync(ExternalCourseControllerRoutes.ExternalCourseRoot(), enrollmentRequest);

        // The redirect happens only after the POST completes, and only when the course has a path
        // to open.
        if (!string.IsNullOrEmpty(Course.CoursePath))
        {
            await RedirectToCourseAsync();
        }
    }

    public void RedirectToLogin() => Navigator.NavigateToLoginWithReturnUrl();
}
