/*
 * Drives the student home page, its tabs and dialogs, and the public dashboard through bUnit, with
 * every HTTP call answered by the in-process stub API that StubFixture starts once for the whole
 * class. Each test builds its own BunitContext through Context, and HomeAsync fetches the
 * signed-in user's profile from that API before cascading it into Home. The fixture's server data
 * outlives single tests, so tests that post quiz answers or close the survey change what later
 * renders show for that user. Click runs a text-matched click on the renderer's dispatcher and
 * blocks until the handler has finished.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.AI;
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Client.Components.HomeTabs;
using BrisaRix.Portal.Client.Components.PathwaySection;
using BrisaRix.Portal.Client.Components.Pricing;
using BrisaRix.Portal.Client.Components.StandardBenefits;
using BrisaRix.Portal.Client.Components.SupportSection;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Pages.Student;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Shared.Request.SurveyLogController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Tests.Support;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Tests;

/// <summary>
/// The student home (/home: Welcome and Upgrade tabs, survey, onboarding quiz, tutorial video) and the
/// public dashboard (/dashboard). Users that change the survey stand-in's state: sam.newcomer (closes the
/// survey, answers the quiz through the API), morgan.admin (answers the quiz); alex.student changes nothing.
/// </summary>
public class HomeTests : IClassFixture<StubFixture>
{
    private const string Alex = "alex.student";
    /// <summary>
    /// Passed to each WaitForAssertion, because renders finish only after the stub API has answered
    /// their requests.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly StubFixture _stub;

    public HomeTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// A non-null settings dictionary registers a second IConfigurationSettingsProvider. Resolving
    /// a single service returns the last registration, so components read these keys layered over
    /// the portal's JSON settings and the API base URL.
    /// </summary>
    private BunitContext Context(string? user, string[] roles, Dictionary<string, string?>? settings = null)
    {
        var context = PortalContext.Create(_stub, user, roles);
        if (settings != null)
            context.Services.AddSingleton<IConfigurationSettingsProvider>(
                new ConfigurationSettingsProvider(PortalContext.PortalConfiguration(_stub.BaseUrl, settings)));
        return context;
    }

    private NavigationManager Navigation(BunitContext context) => context.Services.GetRequiredService<NavigationManager>();

    /// <summary>
    /// The profile is fetched fresh on every call. change edits only this local copy, for example
    /// its roles, before Home receives it as a cascading value; the user stored on the server stays
    /// as it was.
    /// </summary>
    private async Task<IRenderedComponent<Home>> HomeAsync(BunitContext context, string user, Action<ResponseOfGetUser>? change = null)
    {
        var profile = await PortalContext.CurrentUserAsync(_stub, user);
        change?.Invoke(profile);
        return context.Render<Home>(p => p.AddCascadingValue(profile));
    }

    /// <summary>
    /// First throws when no element matching the selector contains the text, so a missing button
    /// fails the test right at the click.
    /// </summary>
    private static void Click<T>(IRenderedComponent<T> cut, string selector, string text) where T : IComponent =>
        cut.InvokeAsync(() => cut.FindAll(selector).First(e => e.TextContent.Contains(text)).Click()).GetAwaiter().GetResult();

    [Fact]
    public async Task HomeWelcomesAFreeStudentKeepsTheAnnouncementDateAndLinksTheFreeLiveCourse()
    {
        using var context = Context(Alex, []);
        var cut = await HomeAsync(context, Alex);

        // The middle title is built from the current month, so the expected list is computed at
        // run time: in March it reads "March's free Masterclass".
        cut.WaitForAssertion(() => Assert.Equal(
            ["Computer Fundamentals Course", $"{DateTime.Now:MMMM}'s free Masterclass", "Premium Career Guidance"],
            cut.FindAll(".home-card-title").Select(t => t.TextContent)), Wait);
        Assert.Equal(["Welcome to RalleMex!", "Unlock Exclusive Features"], cut.FindAll(".tab").Select(t => t.TextContent.Trim()));
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".onboarding-modal")), Wait);
        Assert.Single(cut.FindComponents<OnboardingSurveyDialogBox>());
        // Collects every localStorage.setItem call as a key and value pair. The value arrives
        // JSON-serialized, which is why the expected value carries its own quotes.
        var stored = context.JSInterop.Invocations["localStorage.setItem"].Select(i => (i.Arguments[0], i.Arguments[1]?.ToString()));
        Assert.Contains(("announcementDate", "\"2026-12-01\""), stored);

        // The masterclass card registers for the nearest live course of the settings.
        Click(cut, ".home-card-button", "Register Now");
        Assert.Contains("Computer Fundamentals Live", cut.FindComponent<CourseRegisterDialogBox>().Find(".modal").TextContent);

        Click(cut, ".home-card-button", "Enroll Now for Free");
        Assert.EndsWith("/live-events/live-open-101", Navigation(context).Uri);
    }

    [Fact]
    public async Task WelcomeTabOffersTheConfiguredLiveClassThatHasStartedAndNotEnded()
    {
        // Overrides the first entry of the LiveCoursesIds list, so the Register Now card resolves
        // this live class instead of the default one.
        using var context = Context(Alex, [], new() { ["LiveCoursesIds:0"] = "live-networking" });
        var cut = await HomeAsync(context, Alex);

        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(".home-card-button"), b => b.TextContent.Contains("Register Now")), Wait);
        Click(cut, ".home-card-button", "Register Now");
        Assert.Contains("Cybersecurity Networking Night", cut.FindComponent<CourseRegisterDialogBox>().Find(".modal").TextContent);
    }

    [Fact]
    public async Task HomeSendsACompanyUserToHireNow()
    {
        // Home redirects a Company user while it renders, so the test checks only the final URI
        // and needs no rendered component.
        using var context = Context("riley.recruiter", ["Company"]);
        await HomeAsync(context, "riley.recruiter");
        Assert.EndsWith("/hire-now", Navigation(context).Uri);
    }

    [Theory]
    [InlineData(new string[0], new[] { "Computer Fundamentals Course", "Premium Career Guidance" }, new string[0])]
    [InlineData(new[] { "Premium" }, new[] { "Computer Fundamentals Live", "Career Guidance", "AI Job Search" }, new[] { "Cybersecurity Analyst", "Networking Fundamentals" })]
    [InlineData(new[] { "Company" }, new string[0], new string[0])]
    public void WelcomeTabCardsFollowTheRole(string[] roles, string[] horizontal, string[] inProgress)
    {
        using var context = Context(Alex, roles);
        var cut = context.Render<WelcomeTab>();

        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".banner-container")), Wait);
        cut.WaitForAssertion(() => Assert.Equal(inProgress, cut.FindAll(".home-card-name").Select(n => n.TextContent)), Wait);
        // Drops any title that starts with the current month's name, so the monthly masterclass
        // card doesn't make the expectation depend on the date.
        cut.WaitForAssertion(() => Assert.Equal(horizontal, cut.FindComponents<HorizontalHomeCard>()
            .Select(c => c.Instance.Title).Where(t => !t.StartsWith(DateTime.Now.ToString("MMMM")))), Wait);
        // The links are checked only when in-progress cards exist, and they follow the order of
        // the names checked above.
        if (inProgress.Length > 0)
            Assert.Equal(["/pathways/c31f9db6-5099-43ac-a718-fc7814a9f65f", "/courses/brx-net101"],
                cut.FindAll("a.home-card-button").Select(a => a.GetAttribute("href")));
    }

    [Fact]
    public async Task WelcomeTabFallsBackToTheOnboardingSuggestionThenTheFirstPathway()
    {
        const string sam = "sam.newcomer";
        // Builds a new context on every call, so the second render loads the pathway suggestion
        // again after the answers have been posted.
        string PathwayCard()
        {
            using var context = Context(sam, ["Premium"]);
            var cut = context.Render<WelcomeTab>();
            // sam has no course in progress: only the pathway card fills in.
            cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".home-card-name")), Wait);
            return cut.Find(".home-card-name").TextContent;
        }

        Assert.Equal("Cybersecurity Analyst", PathwayCard());

        // Five answers for question ids 101 to 105, taken from the index. They are posted straight
        // to the API with the user's token, without going through the dialog.
        var answers = new RequestOfSubmitAnswers
        {
            SurveyName = "onboarding",
            Answers = new[] { 14, 23, 33, 43, 53 }.Select((option, i) => new RequestOfSubmitAnswers.Answer { QuestionId = 101 + i, OptionId = option }).ToList(),
        };
        (await _stub.ClientFor(sam).PostAsJsonAsync("api/survey/surveys", answers)).EnsureSuccessStatusCode();

        // With answers on record, the pathway card shows the suggested pathway instead of the
        // first one.
        Assert.Equal("Ingeniero de Seguridad en la Nube", PathwayCard());
    }

    // WelcomeTab asks HasValidRole for any of the three client roles (it once or-ed them into one value).
    [Theory]
    [InlineData(new[] { "Premium" }, false)]
    [InlineData(new[] { "Pro", "PRO_USER_CLIENT" }, true)]
    public void WelcomeTabOpensTheAiJobSearchOnlyForTheClientRoles(string[] roles, bool opened)
    {
        using var context = Context(Alex, roles);
        var cut = context.Render<WelcomeTab>();
        // Waits for both in-progress cards, so the Land a Job button exists before it is clicked.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".home-card-name").Count), Wait);

        Click(cut, ".p-0", "Land a Job");

        // The two assertions together require exactly one outcome: a JS open call to the external
        // job search, or navigation to the upgrade tab.
        Assert.Equal(opened, context.JSInterop.Invocations["open"].Any(i => Equals(i.Arguments[0], "http://localhost:5100/external/ai-job-search")));
        Assert.Equal(!opened, Navigation(context).Uri.EndsWith("/home?tab=upgrade"));
    }

    [Theory]
    [InlineData(new string[0], true)]
    [InlineData(new[] { "Premium" }, false)]
    public async Task UpgradeTabSectionsFollowTheRole(string[] roles, bool pathways)
    {
        using var context = Context(Alex, roles);
        // Navigating before the render lets Home read tab=upgrade from the query when it
        // initializes.
        Navigation(context).NavigateTo("/home?tab=upgrade");
        var cut = await HomeAsync(context, Alex);

        cut.WaitForAssertion(() => Assert.Single(cut.FindComponents<UpgradeTab>()), Wait);
        Assert.Empty(cut.FindComponents<WelcomeTab>());
        Assert.Single(cut.FindComponents<StandardBenefits>());
        Assert.Single(cut.FindComponents<AIFunctionSection>());
        Assert.Single(cut.FindComponents<SupportSection>());
        Assert.Single(cut.FindComponents<PricingCards>());
        // The pathway section and its six cards appear only for a user with no role.
        Assert.Equal(pathways, cut.FindComponents<PathwaySection>().Count == 1);
        Assert.Equal(pathways ? 6 : 0, cut.FindComponents<TranslucentRedCard>().Count);
        if (pathways)
        {
            Click(cut, ".pathway-section-card", "Penetration Tester");
            Assert.EndsWith("/pathways/4e821f11-df4e-40ab-a760-77c77ec28c23", Navigation(context).Uri);
        }
    }

    // Targets: "Free" (free access) and "Bronze" (Premium); morgan.admin sent an earlier survey 12 days ago.
    [Theory]
    [InlineData(Alex, null, true)]
    [InlineData(Alex, "Premium", true)]
    [InlineData(Alex, "Pro", false)]
    [InlineData("morgan.admin", null, false)]
    public async Task SurveyShowsOnlyToTargetedUsersWhoHaveNotSentOneLately(string user, string? role, bool shown)
    {
        using var context = Context(user, role is null ? [] : [role]);
        var cut = context.Render<SurveyDialogBox>();
        // Calls ShowSurveyDialog directly, so the check covers targeting and recent sends and
        // doesn't depend on how Home triggers the dialog.
        await cut.InvokeAsync(() => cut.Instance.ShowSurveyDialog());

        Assert.Equal(shown, cut.FindAll("iframe.survey-iframe").Count == 1);
        if (shown) Assert.Equal(_stub.BaseUrl + "external/platform-survey-2026-q4", cut.Find("iframe").GetAttribute("src"));
    }

    [Fact]
    public async Task ClosingTheSurveyRecordsItSoItIsNotShownAgain()
    {
        // Closing the survey is recorded on the server, so it stays hidden for this user in later
        // renders and later tests of the class.
        using var context = Context("sam.newcomer", []);
        var first = context.Render<SurveyDialogBox>();
        // No ShowSurveyDialog call here: the test waits for the iframe after the render alone.
        first.WaitForAssertion(() => Assert.Single(first.FindAll("iframe.survey-iframe")), Wait);

        await first.Find("button.btn-close").ClickAsync(new MouseEventArgs());
        Assert.Empty(first.FindAll("iframe"));

        var again = context.Render<SurveyDialogBox>();
        await again.InvokeAsync(() => again.Instance.ShowSurveyDialog());
        Assert.Empty(again.FindAll("iframe"));
    }

    [Fact]
    public async Task OnboardingQuizSubmitsTheAnswersAndSuggestsThePathway()
    {
        using var context = Context("morgan.admin", []);
        var cut = context.Render<OnboardingSurveyDialogBox>();
        cut.WaitForAssertion(() => Assert.Equal("What describes you best right now?", cut.Find(".question").TextContent), Wait);
        // The last survey button, Next, stays disabled until an option is chosen.
        Assert.True(cut.FindAll("button.survey-button").Last().HasAttribute("disabled"));
        Assert.Contains("<br>5 questions,", cut.Find(".cheer-text").InnerHtml);

        // Second options lean to penetration testing; the time question names no pathway.
        foreach (var option in new[] { 1, 1, 0, 1, 1 })
        {
            await cut.InvokeAsync(() => cut.FindAll(".quizz-option")[option].Click());
            await cut.InvokeAsync(() => cut.FindAll("button.survey-button").Last().Click());
        }

        // The result title and the salary stat come from the component's scoring of the chosen
        // options.
        cut.WaitForAssertion(() => Assert.EndsWith("Penetration Testing", cut.Find(".result-card-title").TextContent), Wait);
        Assert.Equal("$110,000", cut.Find(".stat-title").TextContent);

        await cut.InvokeAsync(() => cut.Find("button.maybe-later-btn").Click());
        Assert.Empty(cut.FindAll(".onboarding-modal"));
        Assert.EndsWith("/home", Navigation(context).Uri);

        var again = context.Render<OnboardingSurveyDialogBox>();
        // Gives the second dialog time to load the user's quiz state. The modal must stay absent
        // because the quiz has now been answered.
        await Task.Delay(500);
        Assert.Empty(again.FindAll(".onboarding-modal"));
    }

    [Fact]
    public async Task OnboardingQuizGoesBackToTheLastQuestionWhenTheAnswersCannotBeSent()
    {
        using var context = Context(Alex, []);
        // This client is registered after the context's own client and replaces it for the dialog.
        // Copying the authorization header keeps GET requests working, and this client has no
        // FetchLikeHandler.
        var client = new HttpClient(new AnswersFail()) { BaseAddress = new Uri(_stub.BaseUrl) };
        client.DefaultRequestHeaders.Authorization = _stub.ClientFor(Alex).DefaultRequestHeaders.Authorization;
        context.Services.AddSingleton(client);
        var cut = context.Render<OnboardingSurveyDialogBox>();
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".quizz-option"), o => o.TextContent == "I am new to IT"), Wait);

        // Picks the first option on every question. The fifth Next posts the answers.
        for (var step = 1; step <= 5; step++)
        {
            await cut.InvokeAsync(() => cut.FindAll(".quizz-option")[0].Click());
            Task Next() => cut.InvokeAsync(() => cut.FindAll("button.survey-button").Last().Click());
            // The failed post reaches the renderer instead of being dropped.
            if (step < 5) await Next();
            else await Assert.ThrowsAnyAsync<System.Text.Json.JsonException>(Next);
        }

        // After the failed post the dialog is back on the fifth question, shown by its text, with
        // no spinner left.
        Assert.Equal("What is your main goal?", cut.Find(".question").TextContent);
        Assert.Empty(cut.FindAll(".spinner-border"));
    }

    /// <summary>The stand-in, but every post fails as a server error would.</summary>
    private sealed class AnswersFail() : DelegatingHandler(new HttpClientHandler())
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            request.Method == HttpMethod.Post
                ? Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError))
                : base.SendAsync(request, cancellationToken);
    }

    [Theory]
    [InlineData("Pro", null, true)]
    [InlineData("Pro", "true", false)]
    [InlineData(null, null, false)]
    public async Task TutorialVideoShowsOnceToAProUserWhenTheSettingIsOn(string? role, string? shownBefore, bool shown)
    {
        // The setting is on in every row. The role is applied only to the cascaded profile below,
        // and the context itself has no roles.
        using var context = Context(Alex, [], new() { ["EnableVideoTutorialOnFirstLogin"] = "true" });
        // The stored flag for the video is returned as shownBefore. It is null when the flag was
        // never stored and "true" when the video was shown before.
        context.JSInterop.Setup<string>("localStorage.getItem", "VideoModalShown").SetResult(shownBefore!);
        var cut = await HomeAsync(context, Alex, user => user.Roles = role is null ? [] : [role]);

        // The video is looked at after the first render, once the survey has been asked for.
        if (role != null) cut.WaitForAssertion(() => Assert.Contains(context.JSInterop.Invocations["localStorage.getItem"], i => Equals(i.Arguments[0], "VideoModalShown")), Wait);
        cut.WaitForAssertion(() => Assert.Equal(shown, cut.FindAll("iframe[title='YouTube video player']").Count == 1), Wait);
        // Showing the video writes the flag, which is what hides it on a later visit.
        Assert.Equal(shown, context.JSInterop.Invocations["localStorage.setItem"].Any(i => Equals(i.Arguments[0], "VideoModalShown")));
        if (shown) Assert.Equal("http://localhost:5100/external/tutorial-video", cut.Find("iframe[title='YouTube video player']").GetAttribute("src"));
    }

    [Fact]
    public void DashboardShowsBannersLiveTilesAndMenuTilesToAStranger()
    {
        using var context = Context(null, []);
        // Renders the whole App router at the anonymous route, so routing and layouts resolve the
        // dashboard for a signed-out user.
        Navigation(context).NavigateTo(Client.Routing.ClientRouting.AnonymousHomeRoute);
        var cut = context.Render<App>();

        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".banner-container img").Count), Wait);
        // Three menu tiles are expected in this order. A stranger gets no announcement card.
        Assert.Equal(["/pathways", "/courses", "/student-profile"], cut.FindAll("a.card").Select(a => a.GetAttribute("href")));
        Assert.Empty(cut.FindComponents<InformationalCard>());

        cut.InvokeAsync(() => cut.Find("#networking-banner").Click()).GetAwaiter().GetResult();
        Assert.EndsWith("/live-events/live-networking", Navigation(context).Uri);
    }

    [Fact]
    public async Task DashboardAnnouncementCardShowsTheUsersAnnouncementUntilDismissed()
    {
        // With the sliding banner disabled no BannerCarousel renders, so only the announcement
        // card is checked.
        using var context = Context(Alex, [], new() { ["SlidingBanner:Enabled"] = "false" });
        var profile = await PortalContext.CurrentUserAsync(_stub, Alex);
        var cut = context.Render<AnonymousHome>(p => p.AddCascadingValue(profile));

        cut.WaitForAssertion(() => Assert.Contains("New pathway: Cloud Security Foundations", cut.Find(".card-title").TextContent), Wait);
        Assert.Empty(cut.FindComponents<BannerCarousel>());

        // This dismiss button hides the card and stores announcementVisible as false, which keeps
        // it hidden later.
        await cut.InvokeAsync(() => cut.Find("button.navbar-toggler").Click());

        Assert.Empty(cut.FindComponents<InformationalCard>());
        Assert.Contains(context.JSInterop.Invocations["localStorage.setItem"], i => Equals(i.Arguments[0], "announcementVisible") && Equals(i.Arguments[1], "false"));
    }
}
