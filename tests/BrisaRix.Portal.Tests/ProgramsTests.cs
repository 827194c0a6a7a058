/*
 * Renders the pathway, certification and bootcamp listings and program pages against the fixture,
 * then checks cards, stats, badges, paging and navigation. The pages' HttpClient is replaced by
 * one whose InOrderHandler sends requests one at a time. WaitSettled pairs "no request pending"
 * with each test's assertion, so checks run only after the last reload's answer has rendered.
 * Programs are addressed by fixed UUID strings that the fixture's data must contain.
 */
using AngleSharp.Dom;
using Bunit;
using BrisaRix.Portal.Client.Pages.Student.Bootcamps;
using BrisaRix.Portal.Client.Pages.Student.Certifications;
using BrisaRix.Portal.Client.Pages.Student.Courses;
using BrisaRix.Portal.Client.Pages.Student.Pathways;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Tests;

/// <summary>Pathways, certifications and bootcamps: the listings and the program pages.</summary>
public class ProgramsTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// Fixed program UUIDs, passed as ProgramUuid and expected at the end of navigation URIs.
    /// </summary>
    private const string AnalystPathway = "c31f9db6-5099-43ac-a718-fc7814a9f65f";
    private const string FundamentalsCertification = "c0653a5c-1094-48e4-ab91-bf40069de093";
    private const string SocBootcamp = "e62812ea-a14e-4d01-8cec-4e1b14fdc638";
    private readonly StubFixture _stub;

    public ProgramsTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// Signed in as alex.student, with the pages' HttpClient sending one request at a time in the
    /// order made: the lists reload on every parameter change, so their answers could otherwise
    /// land out of order, or a test could click a list about to be replaced.
    /// </summary>
    private BunitContext Context(out InOrderHandler http)
    {
        var context = PortalContext.Create(_stub, "alex.student");
        http = new InOrderHandler();
        var client = new HttpClient(http) { BaseAddress = new Uri(_stub.BaseUrl) };
        // Copies the Authorization header of the fixture's alex.student client, so requests
        // through the ordered handler carry the same credentials.
        client.DefaultRequestHeaders.Authorization = _stub.ClientFor("alex.student").DefaultRequestHeaders.Authorization;
        context.Services.AddSingleton(client);
        return context;
    }

    internal sealed class InOrderHandler() : DelegatingHandler(new HttpClientHandler())
    {
        /// <summary>
        /// A semaphore with one slot admits one request at a time, in the order callers reach
        /// WaitAsync.
        /// </summary>
        private readonly SemaphoreSlim _gate = new(1);
        /// <summary>
        /// Counts requests that are waiting as well as sending, so Idle is true only when none is
        /// queued or running.
        /// </summary>
        private int _inFlight;

        public bool Idle => Volatile.Read(ref _inFlight) == 0;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The counter is incremented before waiting, so a queued request already counts as
            // busy.
            Interlocked.Increment(ref _inFlight);
            await _gate.WaitAsync(cancellationToken);
            // The gate is released and the counter decremented whether the send succeeds or
            // throws.
            try { return await base.SendAsync(request, cancellationToken); }
            finally { _gate.Release(); Interlocked.Decrement(ref _inFlight); }
        }
    }

    private static string[] Texts(IRenderedComponent<IComponent> page, string selector) =>
        page.FindAll(selector).Select(e => e.TextContent.Trim()).ToArray();

    /// <summary>
    /// Idle is checked inside the retried assertion, so a moment between two requests only passes
    /// once the final answer has rendered. The wait gives up after ten seconds.
    /// </summary>
    private static void WaitSettled(IRenderedComponent<IComponent> page, InOrderHandler http, Action assertion) =>
        page.WaitForAssertion(() => { Assert.True(http.Idle); assertion(); }, TimeSpan.FromSeconds(10));

    private static string[] Cards(IRenderedComponent<IComponent> page) => Texts(page, ".programs p.fw-bold");

    [Fact]
    public async Task PathwaysListsEveryPathwayAndOpensTheChosenOne()
    {
        using var context = Context(out var http);
        IRenderedComponent<IComponent> page = context.Render<Pathways>();

        // The listing shows all three pathways, in this order.
        WaitSettled(page, http, () => Assert.Equal(
            ["Cybersecurity Analyst", "Penetration Testing", "Ingeniero de Seguridad en la Nube"], Cards(page)));
        Assert.Contains("$85,000", page.Find(".programs").TextContent);

        // The second card's button navigates to that pathway's page.
        await page.FindAll(".programs button")[1].ClickAsync(new MouseEventArgs());

        Assert.EndsWith("/pathways/4e821f11-df4e-40ab-a760-77c77ec28c23",
            context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void PathwayShowsStatsBadgesAndPagesThroughItsCourses()
    {
        using var context = Context(out var http);
        IRenderedComponent<IComponent> page = context.Render<Pathway>(p => p.Add(x => x.ProgramUuid, AnalystPathway));

        // Six course headings make one API page of six courses.
        WaitSettled(page, http, () => Assert.Equal(6, page.FindAll("h2.fw-bold").Count));
        Assert.Contains("Dive into the 8 courses", page.Markup);
        // The card titles of the pathway's stats are checked in rendered order.
        Assert.Equal(["85,000", "35,000", "68%"], Texts(page, ".card-title"));
        var badges = page.FindAll(".card.secondary__grey img");
        // The first two badges carry no not-awarded class; the last two do.
        Assert.Equal(["", "", "not-awarded", "not-awarded"],
            badges.Select(b => b.ClassList.Contains("not-awarded") ? "not-awarded" : ""));
        // Eight courses at six a page give two pager pages.
        Assert.Equal(2, page.FindAll(".rz-pager-page").Count);
    }

    /// <summary>
    /// The pager counts pages from 0 and the API from 1 (6 a page): the pager's second page must
    /// load courses 7 and 8, and its first page courses 1 to 6 again.
    /// </summary>
    [Fact]
    public void ProgramPagePagerLoadsThePageItNames()
    {
        using var context = Context(out var http);
        IRenderedComponent<IComponent> page = context.Render<Pathway>(p => p.Add(x => x.ProgramUuid, AnalystPathway));
        WaitSettled(page, http, () => Assert.Equal(6, page.FindAll("h2.fw-bold").Count));

        // Page 2 must show courses 7 and 8 only.
        page.Find("[title='Page 2']").Click();
        WaitSettled(page, http, () => Assert.Equal(["Applied Cryptography Basics", "Governance, Risk and Compliance"], Texts(page, "h2.fw-bold")));

        // Going back to the first page reloads courses 1 to 6.
        page.Find(".rz-pager-first").Click();
        WaitSettled(page, http, () => Assert.Equal("Introduction to Cybersecurity", Texts(page, "h2.fw-bold")[0]));
        Assert.Equal(6, page.FindAll("h2.fw-bold").Count);
    }

    /// <summary>A program's courses are the portal's courses: "See Detail" opens one that the course page finds.</summary>
    [Fact]
    public async Task PathwayCourseOpensItsCoursePage()
    {
        using var context = Context(out var http);
        var user = await PortalContext.CurrentUserAsync(_stub, "alex.student");
        IRenderedComponent<IComponent> page = context.Render<Pathway>(p => p.Add(x => x.ProgramUuid, AnalystPathway).AddCascadingValue(user));
        WaitSettled(page, http, () => Assert.Equal(6, page.FindAll("h2.fw-bold").Count));

        // The first "See Detail" button navigates to a course URI whose last segment is the course
        // id.
        await page.FindAll("button").First(b => b.TextContent == "See Detail").ClickAsync(new MouseEventArgs());
        var courseId = context.Services.GetRequiredService<NavigationManager>().Uri.Split('/')[^1];
        // The course page is rendered with that id and the same cascaded user.
        var course = context.Render<SingleCourse>(p => p.Add(c => c.CourseId, courseId).AddCascadingValue(user));

        course.WaitForAssertion(() => Assert.Equal("Introduction to Cybersecurity", course.Find(".hero h1").TextContent), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void CertificationsListsThoseOfTheLanguageAndAppliesTheToggles()
    {
        using var context = Context(out var http);
        IRenderedComponent<IComponent> page = context.Render<Certifications>();
        WaitSettled(page, http, () => Assert.Equal(
            ["Security Fundamentals Certificate", "Certified Incident Handler"], Cards(page)));

        // Every toggle change reloads the list, so each check waits for the handler to be idle.
        // Premium on leaves only Certified Incident Handler.
        page.Find("#btn-checkpremium").Change(true);
        WaitSettled(page, http, () => Assert.Equal(["Certified Incident Handler"], Cards(page)));

        page.Find("#btn-checkpremium").Change(false);
        // Premium off and enrolled on leaves only the certification alex.student is enrolled in.
        page.Find("#btn-checkenrolled").Change(true);
        WaitSettled(page, http, () => Assert.Equal(["Security Fundamentals Certificate"], Cards(page)));
    }

    [Fact]
    public void CertificationShowsTheProgramAndItsRequiredBadges()
    {
        using var context = Context(out var http);
        IRenderedComponent<IComponent> page = context.Render<Certification>(p => p.Add(x => x.ProgramUuid, FundamentalsCertification));

        WaitSettled(page, http, () => Assert.Contains("For anyone starting in IT", page.Markup));
        // The breadcrumb links read the listing, then the certification.
        Assert.Equal(["Certifications", "Security Fundamentals Certificate"], Texts(page, "#dashboard-header a"));
        // The required badge names are listed in order.
        Assert.Equal(["Network Basics", "Applied Cryptography"], Texts(page, ".card.secondary__grey p"));
        Assert.Equal("https://lms.brisarix.test/programs/security-fundamentals", page.Find("a.portal-btn").GetAttribute("href"));
    }

    [Fact]
    public async Task BootcampsListsBootcampsAndOpensTheChosenOne()
    {
        using var context = Context(out var http);
        IRenderedComponent<IComponent> page = context.Render<Bootcamps>();

        WaitSettled(page, http, () => Assert.Equal(["SOC Analyst Bootcamp", "Ethical Hacking Bootcamp"], Cards(page)));
        // The first card's button navigates to the SOC bootcamp page.
        await page.FindAll(".programs button")[0].ClickAsync(new MouseEventArgs());

        Assert.EndsWith("/bootcamp/" + SocBootcamp, context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void SingleBootcampShowsTheProgram()
    {
        using var context = Context(out var http);
        IRenderedComponent<IComponent> page = context.Render<SingleBootcamp>(p => p.Add(x => x.ProgramUuid, SocBootcamp));

        WaitSettled(page, http, () => Assert.Contains("intensive, instructor-led route", page.Markup));
        // The bootcamp breadcrumb has three links, one level more than the certification page's.
        Assert.Equal(["Learn", "Bootcamps", "SOC Analyst Bootcamp"], Texts(page, "#dashboard-header a"));
        Assert.Equal(["30,000", "66%"], Texts(page, ".card-title"));
        Assert.Equal("https://lms.brisarix.test/programs/soc-bootcamp", page.Find("a.portal-btn").GetAttribute("href"));
    }
}
