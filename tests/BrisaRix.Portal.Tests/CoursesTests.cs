/*
 * Renders the student course pages and filter components through bUnit against the shared
 * StubFixture, signing in as seeded students and comparing cards, links and navigation with what
 * the API serves. Several tests cascade the user fetched from the API, so a test can change fields
 * such as HasActiveSubscription before rendering. The filter tests hand LearningFilters a
 * PortalCoursesControllerRoutes object, fire checkbox and text events, and then check the query
 * string that object builds. Route-based pages are rendered through a bare Router, so their route
 * parameters are filled without the app layout.
 */
using System.Globalization;
using System.Net.Http.Json;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Pages.Student.Courses;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Tests.Support;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Tests;

public class CoursesTests : IClassFixture<StubFixture>
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly StubFixture _stub;

    public CoursesTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// Returns a new context carrying the extra roles, together with the user as the API reports
    /// it. The caller owns the context and disposes it.
    /// </summary>
    private async Task<(BunitContext Context, ResponseOfGetUser User)> SignInAsync(string username, params string[] roles) =>
        (PortalContext.Create(_stub, username, roles), await PortalContext.CurrentUserAsync(_stub, username));

    private static string[] CardNames<T>(IRenderedComponent<T> cut) where T : IComponent =>
        cut.FindAll(".courses .row .card-container h2").Select(h => h.TextContent).ToArray();

    /// <summary>
    /// Fetches one course through the route that PortalCoursesControllerRoutes builds for the given
    /// course id.
    /// </summary>
    private async Task<ResponseOfGetPortalExternalCourses.Course> CourseAsync(string username, string edxCourseId) =>
        (await _stub.ClientFor(username).GetFromJsonAsync<ResponseOfGetPortalExternalCourses.Course>(
            PortalCoursesControllerRoutes.GetPortalCourseById(edxCourseId)))!;

    /// <summary>The page the portal's router finds for the URL, rendered with its route values but without its layout.</summary>
    private static IRenderedComponent<Router> RenderRoute(BunitContext context, string url)
    {
        // The URL is set first so the Router matches it on its first render.
        context.Services.GetRequiredService<NavigationManager>().NavigateTo(url);
        return context.Render<Router>(p => p
            .Add(r => r.AppAssembly, typeof(App).Assembly)
            .Add(r => r.Found, route => builder =>
            {
                builder.OpenComponent(0, route.PageType);
                // Every route value becomes a page parameter, for example the course id in
                // /additionalCourses/1.
                foreach (var value in route.RouteValues) builder.AddComponentParameter(1, value.Key, value.Value);
                builder.CloseComponent();
            }));
    }

    [Fact]
    public async Task CoursesPageListsThePageOfEnglishCoursesPagesOnAndFiltersFromTheFirstPage()
    {
        var (context, user) = await SignInAsync("alex.student");
        // A deconstructed tuple cannot be declared with using, so the context is disposed through
        // a discard.
        using var _ = context;
        // The full name is used because Courses is also part of imported namespace names.
        var cut = context.Render<Client.Pages.Student.Courses.Courses>(p => p.AddCascadingValue(user));

        // The pathways of the filter come by a request of their own, and their arrival reloads the listing.
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(".filter-checks label"), label => label.TextContent == "Penetration Testing"), Wait);
        cut.WaitForAssertion(() =>
        {
            var names = CardNames(cut);
            // The first page shows 12 cards, all of them English.
            Assert.Equal(12, names.Length);
            Assert.Contains("Malware Analysis Introduction", names);
            Assert.DoesNotContain(names, name => name.Contains("Introducción"));
        }, Wait);

        Canned.Raise(cut, () => cut.Find(".rz-pager-next").ClickAsync(new MouseEventArgs()));
        // Page 2 shows the remaining two cards.
        cut.WaitForAssertion(() => Assert.Equal(["Networking Fundamentals", "Introduction to Cybersecurity"], CardNames(cut)), Wait);

        // A filter applied on page 2 lists its courses from the first page.
        Canned.Raise(cut, () => cut.Find("#btn-checkfree").ChangeAsync(true));
        // Turning on the free filter while on page 2 yields 6 cards, taken from the first page of
        // the filtered list.
        cut.WaitForAssertion(() => Assert.Equal(6, CardNames(cut).Length), Wait);
    }

    /// <summary>
    /// Each comma-separated id toggles its checkbox, and a repeat sends the opposite value. For
    /// example, "free,free" sends true then false and yields IsFree=False, while
    /// "enrolled,enrolled" drops Enrolled entirely and "1,2,2" leaves only pathway 1.
    /// </summary>
    [Theory]
    [InlineData("free", "Language=en&IsFree=True")]
    [InlineData("free,free", "Language=en&IsFree=False")]
    [InlineData("premium,starter", "Language=en&IsPaid=True&IsStarterCourse=True")]
    [InlineData("enrolled", "Language=en&Enrolled=Enrolled")]
    [InlineData("enrolled,enrolled", "Language=en")]
    [InlineData("2", "Language=en&PortalPathwayId=2")]
    [InlineData("1,2,2", "Language=en&PortalPathwayId=1")]
    public void LearningFiltersBuildTheCourseQuery(string toggles, string expectedQuery)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var filters = new PortalCoursesControllerRoutes();
        var pathways = new ResponseOfGetPathways
        {
            Pathways = [new() { Id = 1, Name = "Cybersecurity Analyst" }, new() { Id = 2, Name = "Penetration Testing" }],
        };
        var cut = context.Render<LearningFilters>(p => p
            .Add(f => f.QueryFilters, filters)
            .Add(f => f.IsFilterableByPathway, true)
            .AddCascadingValue(pathways));

        // Tracks each checkbox's current state so a repeated id unchecks it.
        var state = new Dictionary<string, bool>();
        foreach (var id in toggles.Split(','))
        {
            state[id] = !state.GetValueOrDefault(id);
            cut.Find("#btn-check" + id).Change(state[id]);
        }

        Assert.Equal("api/portalCourses?" + expectedQuery, filters.GetPortalCourses());
    }

    [Fact]
    public void LearningFiltersTakeTheLanguageFromTheCultureAndTheSearchFromTheBox()
    {
        // The culture is restored in finally so later tests on this thread run under the original
        // culture.
        var culture = CultureInfo.CurrentCulture;
        // Under es-ES the filter sends Language=es.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        try
        {
            using var context = PortalContext.Create(_stub, "alex.student");
            var filters = new PortalCoursesControllerRoutes();
            var cut = context.Render<LearningFilters>(p => p
                .Add(f => f.QueryFilters, filters)
                .Add(f => f.Searchable, true)
                .AddCascadingValue(ResponseOfGetPathways.Empty));

            var search = cut.Find("input[type=text]");
            // Both events are fired, as typing and leaving the box would. The padded text reaches
            // the query trimmed.
            search.Input(" redes ");
            search.Change(" redes ");

            Assert.Equal("api/portalCourses?Language=es&SearchString=redes", filters.GetPortalCourses());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// Only brx-pt201 with no role and no subscription opens the unlock modal. A Premium role or an
    /// active subscription goes straight to the course, as does brx-py101.
    /// </summary>
    [Theory]
    [InlineData("brx-pt201", "", false, true)]
    [InlineData("brx-pt201", "Premium", false, false)]
    [InlineData("brx-pt201", "", true, false)]
    [InlineData("brx-py101", "", false, false)]
    public async Task CourseCardAsksForAnUpgradeOnlyForAPaidCourseWithoutPlan(string edxCourseId, string role, bool subscribed, bool upgrade)
    {
        var (context, user) = await SignInAsync("alex.student", role.Split(',', StringSplitOptions.RemoveEmptyEntries));
        using var _ = context;
        // This changes the local user object that is cascaded to the card; nothing is sent to the
        // API.
        user.HasActiveSubscription = subscribed;
        var course = new PortalCoursesViewModel(await CourseAsync("alex.student", edxCourseId));
        var navigation = context.Services.GetRequiredService<NavigationManager>();
        var cut = context.Render<CourseCard>(p => p
            .Add(c => c.Course, course)
            .Add(c => c.CourseUrlProvider, model => "/courses/" + model.EdxCourseId)
            .AddCascadingValue(user));

        cut.Find("button.galrizo-btn-red").Click();

        // The modal counts as open only when it carries the show class.
        Assert.Equal(upgrade, cut.FindAll(".modal-unlock.show").Count == 1);
        if (upgrade)
        {
            // Upgrading leads to the home page's upgrade tab.
            cut.Find(".upgrade-button").Click();
            Assert.EndsWith("/home?tab=upgrade", navigation.Uri);
        }
        else
        {
            Assert.EndsWith("/courses/" + edxCourseId, navigation.Uri);
        }
    }

    /// <summary>
    /// The Pro role is still sent back from the paid course, while Premium stays. The other course
    /// never redirects.
    /// </summary>
    [Theory]
    [InlineData("brx-pt201", "", true)]
    [InlineData("brx-pt201", "Pro", true)]
    [InlineData("brx-pt201", "Premium", false)]
    [InlineData("brx-py101", "", false)]
    public async Task SingleCourseSendsAUserWithoutThePaidRoleBackToTheCourses(string edxCourseId, string role, bool sentBack)
    {
        var (context, user) = await SignInAsync("alex.student", role.Split(',', StringSplitOptions.RemoveEmptyEntries));
        using var _ = context;
        var navigation = context.Services.GetRequiredService<NavigationManager>();
        var cut = context.Render<SingleCourse>(p => p.Add(c => c.CourseId, edxCourseId).AddCascadingValue(user));

        // Waiting for the hero title ensures the redirect check runs only after the course has
        // loaded.
        cut.WaitForElement(".hero h1", Wait);
        cut.WaitForAssertion(() => Assert.Equal(sentBack, navigation.Uri.EndsWith("/courses")), Wait);
    }

    [Fact]
    public async Task SingleCourseEnrolsTheUserOpensTheCourseAndOffersThreeOthers()
    {
        var (context, user) = await SignInAsync("sam.newcomer");
        using var _ = context;
        var cut = context.Render<SingleCourse>(p => p.Add(c => c.CourseId, "brx-cloud101").AddCascadingValue(user));

        // Three suggested course cards appear, and none of them is the course being viewed.
        cut.WaitForAssertion(() => Assert.Equal(3, CardNames(cut).Length), Wait);
        Assert.Equal("Cloud Security Foundations", cut.Find(".hero h1").TextContent);
        Assert.DoesNotContain("Cloud Security Foundations", CardNames(cut));

        // The hero button enrols the user in the course.
        cut.Find(".hero button").Click();

        // VerifyInvoke throws until "open" has been called, so it doubles as the wait. It is then
        // called again to read the arguments.
        cut.WaitForAssertion(() => context.JSInterop.VerifyInvoke("open"), Wait);
        var open = context.JSInterop.VerifyInvoke("open");
        Assert.Equal(["https://lms.brisarix.example/courses/brx-cloud101/", "_blank"], open.Arguments);
        // After enrolling, the API lists brx-cloud101 as this user's only enrolment.
        var enrolled = await _stub.ClientFor("sam.newcomer").GetFromJsonAsync<ResponseOfGetPortalExternalCourses>("api/portalCourses?Enrolled=Enrolled");
        Assert.Equal(["brx-cloud101"], enrolled!.ExternalCourses.Select(c => c.EdxCourseId));
    }

    [Fact]
    public async Task EnrolledCoursesListsOnlyTheUsersCourses()
    {
        var (context, user) = await SignInAsync("alex.student");
        using var _ = context;
        var cut = context.Render<EnrolledCourses>(p => p.AddCascadingValue(user));

        cut.WaitForAssertion(() => Assert.Equal(["Networking Fundamentals", "Introduction to Cybersecurity"], CardNames(cut)), Wait);
    }

    [Fact]
    public void CoursesCardDataBoardShowsTheEnrolledCoursesWithProgress()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = context.Render<CoursesCardDataBoard>(p => p
            .Add(b => b.Title, "In Progress")
            .Add(b => b.RemoteDataUrl, ExternalCourseControllerRoutes.GetEnrolledCourses(null)));

        // The board fetches its rows from the given URL and shows both enrolled courses in this
        // order.
        cut.WaitForAssertion(() => Assert.Equal(["Networking Fundamentals", "Introduction to Cybersecurity"], cut.FindAll("p.m-0").Select(p => p.TextContent)), Wait);
        // Progress is 40% and 100%, in the same order as the courses.
        Assert.Equal(["40%completed", "100%completed"], cut.FindAll("small").Select(s => s.TextContent));
        // The first link opens the first course's LMS page in a new tab.
        Assert.Equal("https://lms.brisarix.example/courses/brx-net101/", cut.Find("a[target=_blank]").GetAttribute("href"));
    }

    [Fact]
    public void AdditionalCoursesListsTheLegacyCoursesWithLinks()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = RenderRoute(context, "/additionalCourses");

        // Three legacy courses are listed, each with a link.
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("a.link").Count), Wait);
        Assert.Equal("/additionalCourses/1", cut.Find("a.link").GetAttribute("href"));
        Assert.Equal("Security Awareness for Everyone", cut.Find("a.link").TextContent);
    }

    /// <summary>
    /// Course 1 has three tasks, and its first task has two subtasks. Course 3 has no tasks and
    /// instead offers a link back to /additionalCourses.
    /// </summary>
    [Theory]
    [InlineData(1, "spot phishing", "Spotting phishing|Passwords and passphrases|Reporting an incident", "Read the sender address|Hover before you click")]
    [InlineData(3, "New lectures", "", "")]
    public void AdditionalCourseShowsTasksWithTheirSubtasks(int courseId, string description, string tasks, string firstSubtasks)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = RenderRoute(context, ClientRouting.AdditionalCoursesById(courseId));

        cut.WaitForAssertion(() => Assert.Contains(description, cut.Markup), Wait);
        // Direct-child selectors count only top-level task headers, not subtask headers.
        Assert.Equal(tasks, string.Join("|", cut.FindAll("#accordionTasks > .accordion-item > h2").Select(h => h.TextContent)));
        Assert.Equal(firstSubtasks, string.Join("|", cut.FindAll("#accordionSubTasks1 h2").Select(h => h.TextContent)));
        // The back link appears exactly when the course has no tasks.
        Assert.Equal(tasks == "", cut.FindAll("p.fst-italic a[href='/additionalCourses']").Count == 1);
    }
}
