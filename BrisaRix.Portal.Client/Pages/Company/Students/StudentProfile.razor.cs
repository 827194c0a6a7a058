/*
 * Shows one student's profile to a company user, keyed by the "id" and "sub" query values.
 * OnParametersSetAsync checks both, fetches the student by sub only while no profile is loaded
 * yet, and on any failure sends the user back to /hire-now; a successful load appends the
 * student's name to the breadcrumb. Rendering goes through AuthorizeView, whose authorized branch
 * composes profile section components, passing sub to some and id to others. The completed-course
 * listing pulls its data through LoadCoursesAsync, which turns failures into an empty response
 * instead of throwing.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.Profile;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Profile;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;

namespace BrisaRix.Portal.Client.Pages.Company.Students;

[Authorize(Roles = "Company")]
[Layout(typeof(Shared.Layouts.CompanyLayout))]
[Route("/hire-now/details")]
public class StudentProfile : ComponentBase
{ 
    #region Properties

    [Inject]
    private HttpClient HttpClient { get; init; } = default!;

    [Inject]
    private IStringLocalizer<StudentProfile> Localizer { get; init; } = default!;

    [Inject]
    private NavigationManager NavManager { get; init; } = default!;

    /// <summary>
    /// Filled from the "id" query value; a missing, zero or negative value causes a redirect in
    /// OnParametersSetAsync.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "id")]
    public int? Id { get; set; }

    /// <summary>
    /// Filled from the "sub" query value; it keys the user fetch, the course fetch and several
    /// sections.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery(Name = "sub")]
    public string? Sub { get; set; }

    /// <summary>
    /// Stays null until a fetch succeeds; once set, it also marks the profile as already loaded.
    /// </summary>
    private UserInfoViewModel? UserInfoViewModel { get; set; }

    internal PortalCoursesControllerRoutes PortalCoursesControllerRoutes { get; set; } = new();

    #endregion

    #region Fields

    /// <summary>
    /// OnInitialized clears this initial entry and replaces it with a localized one that links back
    /// to the listing.
    /// </summary>
    private readonly List<MenuBreadcrumbViewModel> _menuItems = new()
    {
        new MenuBreadcrumbViewModel("Hire now", null)
    };

    #endregion

    #region Methods

    protected override void OnInitialized()
    {
        _menuItems.Clear();
        // After this the list holds only the listing entry; OnParametersSetAsync may append a
        // second one with the student's name.
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Hire now"], "/hire-now"));
    }

    protected override async Task OnParametersSetAsync()
    {
        try
        {
            // Example: ?id=0&sub=abc, or a URL without sub, fails this check and returns to the
            // listing before any request is made.
            if (string.IsNullOrEmpty(Sub) || Id is null or <= 0)
            {
                NavManager.NavigateTo("/hire-now");
                return;
            }

            // Parameters can be set more than once; returning here avoids a second fetch and a
            // duplicate name entry in the breadcrumb.
            if (UserInfoViewModel is not null)
            {
                return;
            }

            string requestUri = UserControllerRoutes.GetStudent(Sub);

            var result = await HttpClient.GetAsync(requestUri);

            // A non-success status is logged to the console and handled like a missing student.
            if (!result.IsSuccessStatusCode)
            {
                Console.WriteLine(result.StatusCode.ToString());
                NavManager.NavigateTo("/hire-now");
                return;
            }

            // A body of "null" or an empty body deserializes to null, which the next check
            // catches.
            var responseGetUser = JsonConvert.DeserializeObject<ResponseOfGetUser>(
                await result.Content.ReadAsStringAsync());

            // Null and the shared Empty instance both count as no such student.
            if (responseGetUser is null || ReferenceEquals(responseGetUser, ResponseOfGetUser.Empty))
            {
                NavManager.NavigateTo("/hire-now");
                return;
            }

            UserInfoViewModel = new UserInfoViewModel(responseGetUser);

            // Added only on the first successful load, since the early return above skips this
            // once the view model is set.
            _menuItems.Add(new MenuBreadcrumbViewModel(UserInfoViewModel?.FullName, null));
        }
        catch (Exception ex)
        {
            // Any exception from the request, the body read or the parsing is logged by its
            // message and also redirects to the listing.
            Console.WriteLine(ex.Message);
            NavManager.NavigateTo("/hire-now");
        }
    }

    /// <summary>
    /// Returns the student's completed courses, or the Empty response on a non-success status, a
    /// null parse result or an exception, so the course listing gets a value rather than an
    /// exception.
    /// </summary>
    private async Task<ResponseOfGetPortalExternalCourses> LoadCoursesAsync()
    {
        var defaultValue = ResponseOfGetPortalExternalCourses.Empty;
        try
        {
            var responseGetCourses = defaultValue;
            // With an empty sub no request is made, and the Empty value's course list is returned
            // in a new response.
            if (!string.IsNullOrEmpty(Sub))
            {

                var result = await HttpClient.GetAsync(ExternalCourseControllerRoutes.GetCompletedCoursesByUserSubject(Sub));

                if (!result.IsSuccessStatusCode)
                {
                    Console.WriteLine(result.StatusCode.ToString());
                    return defaultValue;
                }

                responseGetCourses = JsonConvert.DeserializeObject<ResponseOfGetPortalExternalCourses>(
                    await result.Content.ReadAsStringAsync());

                if (responseGetCourses is null)
                {
                    return defaultValue;
                }
            }

            // Only ExternalCourses is set on the new response that is returned.
            return new ResponseOfGetPortalExternalCourses { ExternalCourses = responseGetCourses.ExternalCourses };
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            return defaultValue;
        }

    }

    /// <summary>
    /// AuthorizeView picks one of the two fragments from the current authentication state; both
    /// lambdas ignore that state and return a method group used as a RenderFragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "Authorized",
            (RenderFragment<AuthenticationState>)(_ => BuildProfileContent));
        builder.AddAttribute(2, "NotAuthorized",
            (RenderFragment<AuthenticationState>)(_ => BuildNotAuthorizedContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Its sequence numbers start again at 0; they only need to be unique and stable within this
    /// method.
    /// </summary>
    private void BuildProfileContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenComponent<MenuBreadcrumb>(2);
        builder.AddComponentParameter(3, "MenuItems", _menuItems.ToArray());
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-sm col-lg-8 mb-5 mt-3");

        builder.OpenComponent<ProfileInformation>(6);
        builder.AddComponentParameter(7, "UserSubject", Sub);
        builder.CloseComponent();

        builder.OpenComponent<GeneralInformation>(8);
        builder.AddComponentParameter(9, "UserSubject", Sub);
        builder.CloseComponent();

        builder.OpenComponent<ExperienceSection>(10);
        // Experience, certification and skill sections are keyed by the numeric id, while profile,
        // general information, badge and course components use the sub.
        builder.AddComponentParameter(11, "UserId", Id);
        builder.CloseComponent();

        builder.OpenComponent<CertificationSection>(12);
        builder.AddComponentParameter(13, "UserId", Id);
        builder.CloseComponent();

        builder.OpenComponent<SkillSection>(14);
        builder.AddComponentParameter(15, "UserId", Id);
        // The two SkillSection instances differ only in skill type id and localized type name, so
        // hard and soft skills render as separate sections.
        builder.AddComponentParameter(16, "SkillType", SkillTypes.HardSkillId);
        builder.AddComponentParameter(17, "SkillTypeName", Localizer[SkillTypes.Hard].Value);
        builder.CloseComponent();

        builder.OpenComponent<SkillSection>(18);
        builder.AddComponentParameter(19, "UserId", Id);
        builder.AddComponentParameter(20, "SkillType", SkillTypes.SoftSkillId);
        builder.AddComponentParameter(21, "SkillTypeName", Localizer[SkillTypes.Soft].Value);
        builder.CloseComponent();

        builder.OpenComponent<BadgeSection>(22);
        builder.AddComponentParameter(23, "UserSubject", Sub);
        builder.CloseComponent();

        builder.OpenElement(24, "h2");
        builder.AddAttribute(25, "class", "mt-4 column__titles");
        builder.AddContent(26, Localizer["Completed courses"].Value);
        builder.CloseElement();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "row");

        builder.OpenComponent<CourseListing>(29);
        builder.AddComponentParameter(30, "UserSubject", Sub);
        // CourseListing's callback takes an int, which this wrapper discards, so every call loads
        // the full completed list for this sub.
        builder.AddComponentParameter(31, "LoadCoursesAsync",
            new Func<int, Task<ResponseOfGetPortalExternalCourses>>(async _ => await LoadCoursesAsync()));
        // Given to CourseListing as the content to show when it has no courses.
        builder.AddAttribute(32, "EmptyCourseListRenderFragment", (RenderFragment)BuildEmptyCourseListContent);
        builder.CloseComponent();

        // These three closes end the course row, the column div and the outer row, in that order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildEmptyCourseListContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "w-100 p-1 ps-4");

        // With no sub the text addresses the viewer's own courses and links to /courses; with a
        // sub it shows a neutral no-information message. Each branch uses its own sequence
        // numbers, so each element keeps a distinct identity.
        if (string.IsNullOrEmpty(Sub))
        {
            builder.OpenElement(2, "p");
            builder.AddContent(3, Localizer["You haven't completed any courses. Check the"].Value);
            builder.AddContent(4, " ");
            builder.OpenElement(5, "span");
            builder.OpenElement(6, "a");
            builder.AddAttribute(7, "class", "text-danger");
            builder.AddAttribute(8, "href", "/courses");
            builder.AddContent(9, Localizer["Courses"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(10, "p");
            builder.AddContent(11, Localizer["No information available in this section."].Value);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Localized prompt shown through AuthorizeView's NotAuthorized branch.
    /// </summary>
    private void BuildNotAuthorizedContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h5");
        builder.AddAttribute(1, "class", "main__text__color");
        builder.AddContent(2, Localizer["Login to see this page"].Value);
        builder.CloseElement();
    }

    #endregion
}
