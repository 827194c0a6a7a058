/*
 * Tests the live course pages, the event card and the recordings page against the stub server.
 * Each test builds a context through Context, which replaces the plans service and can pin which
 * live courses the settings name. Results are read from rendered markup, from JS interop calls
 * recorded by bUnit and from the stub server's event store. Role rules are checked per component
 * because the course page, the featured course and the card each apply their own. xUnit shares one
 * fixture instance across every test of this class, so role changes made on its user store are
 * seen by later tests.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Components.Events;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Pages.Student;
using BrisaRix.Portal.Client.Pages.Student.Courses;
using BrisaRix.Portal.Client.Pages.Student.Events;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Shared.Request.PaymentController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Stubs.LiveEvents;
using BrisaRix.Portal.Tests.Support;
using Bunit;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Tests;

/// <summary>
/// Live events and recordings: /live-events, /live-events/{id}, /events and /recordings against the stand-in.
/// Registering tests use alex.student and morgan.admin; the others use sam.newcomer, who stays unregistered.
/// </summary>
public class LiveEventsTests : IClassFixture<StubFixture>
{
    private const string Sam = "sam.newcomer";
    /// <summary>
    /// A ten-second wait for loads that outlast bUnit's one-second default.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly StubFixture _stub;

    public LiveEventsTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// With no ids, the configured live courses are used. Otherwise both settings slots are
    /// overwritten, so one id fills both, e.g. "live-networking" becomes entries 0 and 1.
    /// </summary>
    private BunitContext Context(string? user, string[] roles, params string[] liveCoursesIds)
    {
        var context = PortalContext.Create(_stub, user, roles);
        // The scoped registration replaces the plans service for this context only.
        context.Services.AddScoped<IPortalStripeClientService, NoPlans>();
        if (liveCoursesIds.Length > 0)
        {
            // The settings list two ids; both entries are overridden (LiveCourses drops duplicates).
            var overrides = new Dictionary<string, string?> { ["LiveCoursesIds:0"] = liveCoursesIds[0], ["LiveCoursesIds:1"] = liveCoursesIds[^1] };
            context.Services.AddSingleton<IConfigurationSettingsProvider>(
                new ConfigurationSettingsProvider(PortalContext.PortalConfiguration(_stub.BaseUrl, overrides)));
        }
        return context;
    }

    /// <summary>The course page's PremiumPlansDialogBox loads the plans from the payment area, which is not part of these tests.</summary>
    private sealed class NoPlans : IPortalStripeClientService
    {
        public Task StartCheckoutSessionAsync(string priceId) => Task.CompletedTask;
        public Task StartDynamicCheckoutSessionAsync(RequestOfPortalDynamicCheckoutSession request) => Task.CompletedTask;
        public Task<List<ResponseOfGetPortalSubscriptionPrice>> GetSubscriptionDetailsAsync() => Task.FromResult(new List<ResponseOfGetPortalSubscriptionPrice>());
        public Task<ResponseOfManageSubscriptionOnPortal> UpdateSubscriptionAsync(RequestOfManageSubscription request) => Task.FromResult(new ResponseOfManageSubscriptionOnPortal());
    }

    /// <summary>
    /// Fetches a course anonymously from the stub server for tests that render the card directly.
    /// The result is assumed non-null.
    /// </summary>
    private async Task<ResponseOfGetSingleLiveCourse> CourseAsync(string id) =>
        (await _stub.ClientFor(null).GetFromJsonAsync<ResponseOfGetSingleLiveCourse>($"api/externalCourses/live-course/{id}"))!;

    private async Task<IRenderedComponent<SingleLiveCourse>> RenderSingleAsync(BunitContext context, string user, string courseId)
    {
        // The page takes the user's profile as a cascading value, so the profile is loaded from
        // the stub server first.
        var profile = await PortalContext.CurrentUserAsync(_stub, user);
        var cut = context.Render<SingleLiveCourse>(p => p.Add(c => c.CourseId, courseId).AddCascadingValue(profile));
        // Waiting until the button reads anything but Not Available lets callers assert on the
        // label the loaded page settles on.
        cut.WaitForAssertion(() => Assert.NotEqual("Not Available", cut.Find(".card button").TextContent.Trim()), Wait);
        return cut;
    }

    /// <summary>Finds and clicks in one renderer step, so a re-render in between cannot leave a stale handler.</summary>
    private static void Click<T>(IRenderedComponent<T> cut, string selector, int index = 0) where T : IComponent =>
        cut.InvokeAsync(() => cut.FindAll(selector)[index].Click()).GetAwaiter().GetResult();

    [Fact]
    public void LiveCoursesFeaturesTheNextCourseAndRegistersTheUser()
    {
        using var context = Context("alex.student", []);
        var cut = context.Render<LiveCourses>();
        cut.WaitForAssertion(() => Assert.Equal("Register Now", cut.Find(".featured-event-card button").TextContent), Wait);
        Assert.Equal("Computer Fundamentals Live", cut.Find(".featured-event-card .event-title").TextContent);
        Assert.Equal("Packet Analysis with Wireshark", cut.Find(".upcoming-events .event-title").TextContent);

        // The featured button opens a confirmation step, and the test confirms it before checking.
        Click(cut, ".featured-event-card button");
        Click(cut, "#confirm-register-btn");

        // After registering, the button shows the start time instead of Register Now, and the
        // server store holds the user's subject against the course title.
        cut.WaitForAssertion(() => Assert.StartsWith("Starts On", cut.Find(".featured-event-card button").TextContent), Wait);
        var alex = _stub.Users.FindByUsername("alex.student")!;
        Assert.True(_stub.App.Services.GetRequiredService<LiveEventStore>().IsRegistered(alex.Sub, "Computer Fundamentals Live"));
        Assert.Contains("Registration Successful", cut.Markup);
    }

    [Fact]
    public void LiveCoursesJoinsAStartedFeaturedCourseThroughItsEventLink()
    {
        // Pinning the settings to a started course makes it the featured one, whose button reads
        // Start Now!.
        using var context = Context(Sam, [], "live-networking");
        var cut = context.Render<LiveCourses>();
        cut.WaitForAssertion(() => Assert.Equal("Start Now!", cut.Find(".featured-event-card button").TextContent), Wait);

        Click(cut, ".featured-event-card button");

        // Joining is a JS open of the event link in a new tab, and both arguments are checked in
        // order.
        var open = context.JSInterop.VerifyInvoke("open");
        Assert.Equal(new object[] { "https://events.brisarix.example/live/networking", "_blank" }, open.Arguments);
    }

    [Fact]
    public async Task SingleLiveCourseJoinsAStartedCourseThroughTheMeetingLink()
    {
        using var context = Context(Sam, []);
        var cut = await RenderSingleAsync(context, Sam, "live-networking");
        Assert.Equal("Start Now!", cut.Find(".card button").TextContent.Trim());
        Assert.Contains("Meet other learners", cut.Markup);

        // On the course page, the same label opens the meeting link instead of the event link.
        Click(cut, ".card button");

        cut.WaitForAssertion(() => Assert.Equal("https://meet.brisarix.example/j/100-6634-0518",
            context.JSInterop.VerifyInvoke("open").Arguments[0]), Wait);
    }

    [Fact]
    public void EventsShowsAnEventCardPerLiveCourseAndOpensIt()
    {
        // With no user, the events page still lists one card per live course.
        using var context = Context(null, []);
        var cut = context.Render<Events>();
        cut.WaitForAssertion(() => Assert.Equal(
            new[] { "Computer Fundamentals Live", "Packet Analysis with Wireshark" },
            cut.FindAll(".courses p.fw-bold").Select(p => p.TextContent)), Wait);

        // The second card's link navigates to that course's page by id.
        Click(cut, ".courses a", 1);

        Assert.EndsWith("/live-events/live-invite-201", context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Theory]
    [InlineData("/events", "Packet Analysis with Wireshark")]
    [InlineData("/live-events/live-open-101", "What is this course about?")]
    public void EventPagesAreRoutedForAStranger(string path, string shown)
    {
        using var context = Context(null, []);
        context.Services.GetRequiredService<NavigationManager>().NavigateTo(path);
        // Rendering App exercises routing and authorization together. The page's text proves the
        // visitor was not redirected to login.
        var cut = context.Render<App>();
        cut.WaitForAssertion(() => Assert.Contains(shown, cut.Markup), Wait);
    }

    // SingleLiveCourse.CanUserEnrollLiveCourse: open courses for all; invitation-only ones
    // (networking/packet analysis and the others alike) for Bronze (Premium) and Silver (Pro) only.
    [Theory]
    [InlineData("live-open-101", null, "Register Now")]
    [InlineData("live-invite-201", "Premium", "Register Now")]
    [InlineData("live-masterclass", "Pro", "Register Now")]
    [InlineData("live-invite-201", "Elite", "Upgrade to enroll")]
    [InlineData("live-masterclass", null, "Upgrade to enroll")]
    public async Task SingleLiveCourseLetsOnlyBronzeAndSilverEnrolInInvitationOnlyCourses(string courseId, string? role, string expected)
    {
        using var context = Context(Sam, role is null ? [] : [role]);
        var cut = await RenderSingleAsync(context, Sam, courseId);
        Assert.Equal(expected, cut.Find(".card button").TextContent.Trim());
        // The star icon appears exactly on the upgrade label.
        Assert.Equal(expected == "Upgrade to enroll", cut.FindAll(".card button .fa-star").Count == 1);
        // A Register Now page also shows the start as a word, a two-digit number, a comma, a
        // two-digit hour and minute and AM or PM. The button is never clicked, so the user stays
        // unregistered.
        if (expected == "Register Now") Assert.Matches(@"^Starts On \w+ \d{2}, \d{2}:\d{2} [AP]M$", cut.Find(".card small").TextContent);
    }

    // LiveCourses.CanUserEnrollLiveCourse (featured course) and LiveEventCard's own rule: open courses and
    // the masterclass for all; other invitation-only ones for Student/Admin (page) or DistrictAdmin/SubscriptionTeacher (card).
    [Theory]
    [InlineData("live-masterclass", null, "Register Now")]
    [InlineData("live-invite-201", "Student", "Register Now")]
    [InlineData("live-invite-201", "Premium", "Upgrade to enroll")]
    public void LiveCoursesLetsStudentsAndAdminsEnrolInTheFeaturedInvitationOnlyCourse(string courseId, string? role, string expected)
    {
        // The course id is pinned as the featured one. Only the upgrade cases are clicked, and
        // they lead to the home page's upgrade tab.
        using var context = Context(Sam, role is null ? [] : [role], courseId);
        var cut = context.Render<LiveCourses>();
        cut.WaitForAssertion(() => Assert.Equal(expected, cut.Find(".featured-event-card button").TextContent), Wait);
        if (expected != "Upgrade to enroll") return;

        Click(cut, ".featured-event-card button");
        Assert.EndsWith("/home?tab=upgrade", context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Theory]
    [InlineData("Student", "Upgrade to enroll")]
    [InlineData("DistrictAdmin", "Register Now")]
    public async Task LiveEventCardLetsOnlyDistrictAdminsAndSubscriptionTeachersEnrolInInvitationOnlyCourses(string role, string expected)
    {
        // The card takes the course object directly, so it is fetched before the context exists.
        var course = await CourseAsync("live-invite-201");
        using var context = Context(Sam, [role]);
        var cut = context.Render<LiveEventCard>(p => p.Add(c => c.Course, course));
        cut.WaitForAssertion(() => Assert.Equal(expected, cut.Find(".event-card button").TextContent), Wait);
    }

    // The "RegisteredToEvent{id}" entry marks the course registered until it expires; an expired one is removed.
    [Theory]
    [InlineData(1, true)]
    [InlineData(-1, false)]
    public void RegisteredToEventEntryCountsOnlyUntilItExpires(int minutesLeft, bool registered)
    {
        using var context = Context(Sam, []);
        // The entry is JSON with Value and an Expiry one minute ahead of or behind local time.
        // getItem returns it only for this course's key.
        var entry = Newtonsoft.Json.JsonConvert.SerializeObject(new { Value = "live-open-101", Expiry = DateTime.Now.AddMinutes(minutesLeft) });
        context.JSInterop.Setup<string>("localStorage.getItem", "RegisteredToEventlive-open-101").SetResult(entry);

        var cut = context.Render<LiveCourses>();

        cut.WaitForAssertion(() => Assert.StartsWith(registered ? "Starts On" : "Register Now",
            cut.Find(".featured-event-card button").TextContent), Wait);
        // A live entry is kept, so removeItem is never called. An expired one is removed exactly
        // once, and the course reads as unregistered.
        Assert.Equal(registered ? 0 : 1, context.JSInterop.Invocations["localStorage.removeItem"].Count);
    }

    [Fact]
    public async Task RegistrationStoresAnEntryThatExpiresAfterOneMinute()
    {
        var course = await CourseAsync("live-open-101");
        using var context = Context("morgan.admin", []);
        var cut = context.Render<LiveEventCard>(p => p.Add(c => c.Course, course));
        cut.WaitForAssertion(() => Assert.Equal("Register Now", cut.Find(".event-card button").TextContent), Wait);

        Click(cut, ".event-card button");
        Click(cut, "#confirm-register-btn");

        cut.WaitForAssertion(() => Assert.StartsWith("Starts On", cut.Find(".event-card button").TextContent), Wait);
        var set = context.JSInterop.VerifyInvoke("localStorage.setItem");
        Assert.Equal("RegisteredToEventlive-open-101", set.Arguments[0]);
        var stored = Newtonsoft.Json.Linq.JObject.Parse((string)set.Arguments[1]!);
        Assert.Equal("live-open-101", (string?)stored["Value"]);
        // Expiry is about one minute after registration; the 50-second lower bound leaves room for
        // the time the test takes.
        Assert.InRange((DateTime)stored["Expiry"]! - DateTime.Now, TimeSpan.FromSeconds(50), TimeSpan.FromMinutes(1));
    }

    // ValidRoleToAccessRecording on the course page: Bronze and Silver see the recordings and may enrol to reach them; Gold does not.
    [Theory]
    [InlineData("Premium", true)]
    [InlineData("Elite", false)]
    public async Task SingleLiveCourseShowsRecordingsAndEnrolsOnlyBronzeAndSilver(string role, bool allowed)
    {
        using var context = Context(Sam, [role]);
        // For the Elite role the course page renders no recording cards at all, so the test stops
        // there.
        var cut = await RenderSingleAsync(context, Sam, "live-invite-201");
        if (!allowed)
        {
            Assert.Empty(cut.FindAll(".card-title"));
            return;
        }
        // Allowed roles see four recordings and a link to the full list for this course.
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindAll(".card-title").Count), Wait);
        Assert.Equal("/recordings?courseId=live-invite-201", cut.Find(".more-recordings").GetAttribute("href"));

        // The enrol button next to the recordings opens the course's page on the learning site
        // through JS open.
        Click(cut, ".recordings + div button");

        cut.WaitForAssertion(() => Assert.Equal("https://learn.brisarix.example/courses/course-v1:BrisaRix+PA201+Live/course/",
            context.JSInterop.VerifyInvoke("open").Arguments[0]), Wait);
    }

    private IRenderedComponent<Recordings> RenderRecordings(BunitContext context, string query)
    {
        // The page reads its course and recording from the query string, so navigation comes
        // before rendering.
        context.Services.GetRequiredService<NavigationManager>().NavigateTo("/recordings?" + query);
        return context.Render<Recordings>();
    }

    /// <summary>
    /// Reads the iframe's playbackInfo query value and decodes it from Base64 to UTF-8 text, in
    /// which the played recording's id can be found.
    /// </summary>
    private static string PlayedVideo(IRenderedComponent<Recordings> cut) =>
        System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(
            System.Web.HttpUtility.ParseQueryString(new Uri(cut.Find("iframe").GetAttribute("src")!).Query)["playbackInfo"]!));

    [Fact]
    public void RecordingsPlaysTheNewestReadyRecordingAndSwitchesToAChosenOne()
    {
        // Pro is set on the server's user store and in the context, so both agree on the tier.
        _stub.Users.SetRoles(Sam, "Pro");
        using var context = Context(Sam, ["Pro"]);
        var cut = RenderRecordings(context, "courseId=live-open-101");
        // Without a recordingId, the newest ready recording plays. The first page lists sessions
        // 5, 4 and 3, newest first.
        cut.WaitForAssertion(() => Assert.Contains("vc-cf101-05", PlayedVideo(cut)), Wait);
        Assert.Equal(new[] { "CF101 Session 5 - Networking Basics", "CF101 Session 4 - The Command Line", "CF101 Session 3 - Files and Permissions" },
            cut.FindAll(".card-title").Select(t => t.TextContent));

        // The third list link selects session 3, which the player then shows.
        Click(cut, ".recordings-list-container a", 2);

        cut.WaitForAssertion(() => Assert.Contains("vc-cf101-03", PlayedVideo(cut)), Wait);
    }

    [Fact]
    public void RecordingsPagerLoadsTheChosenPage()
    {
        _stub.Users.SetRoles(Sam, "Premium");
        using var context = Context(Sam, ["Premium"]);
        var cut = RenderRecordings(context, "courseId=live-open-101");
        cut.WaitForAssertion(() => Assert.Equal("1", cut.Find(".rz-pager-page.rz-state-active").TextContent), Wait);

        // The second pager entry loads page 2, which holds the two remaining sessions out of five.
        Click(cut, ".rz-pager-page", 1);

        cut.WaitForAssertion(() => Assert.Equal(new[] { "CF101 Session 2 - Operating Systems", "CF101 Session 1 - Inside the Computer" },
            cut.FindAll(".card-title").Select(t => t.TextContent)), Wait);
        Assert.Equal("2", cut.Find(".rz-pager-page.rz-state-active").TextContent);
    }

    [Fact]
    public void RecordingsRefusesTiersOtherThanBronzeAndSilver()
    {
        _stub.Users.SetRoles(Sam, "Elite");
        using var context = Context(Sam, ["Elite"]);
        // Even with a recordingId in the query, the Elite role gets the refusal heading and no
        // player.
        var cut = RenderRecordings(context, "courseId=live-open-101&recordingId=vc-cf101-05");
        cut.WaitForAssertion(() => Assert.Equal("Sorry, this page is only accessible to authorized users.", cut.Find("h5").TextContent), Wait);
        Assert.Empty(cut.FindAll("iframe"));
    }

    [Fact]
    public void LiveCoursesListsReadyPastEventRecordingsForStudentsAndOpensOne()
    {
        using var context = Context(Sam, ["Student"]);
        var cut = context.Render<LiveCourses>();
        // Seven recording titles are listed for a student. The first entry's button navigates with
        // its recording id, course id and title, with spaces encoded as %20.
        cut.WaitForAssertion(() => Assert.Equal(7, cut.FindAll(".reco-event-title").Count), Wait);

        Click(cut, ".reco-event-title + button", 0);

        Assert.Contains("/recordings?recordingId=vc-net-2510&courseId=live-networking&title=Networking%20Night%20October%202025",
            context.Services.GetRequiredService<NavigationManager>().Uri);
    }
}
