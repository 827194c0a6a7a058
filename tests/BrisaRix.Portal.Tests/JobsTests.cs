/*
 * Tests the job listing, its filters and a job's details page. Filters write into a
 * LegacyJobsControllerRoutes object whose query parameters the tests read back, and the listing
 * tests go through the stub server, including a skill added mid-test. Canned supplies an HTTP
 * client that answers a few routes from a fixed table and forwards the rest to the stub server.
 * Its Settle and Raise helpers run work on the renderer's dispatcher so events reach current
 * handlers.
 */
using System.Globalization;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using Bunit;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.Job;
using BrisaRix.Portal.Client.Pages.Student.Jobs;
using BrisaRix.Portal.Shared.Request.SkillsController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Tests;

public class JobsTests : IClassFixture<StubFixture>
{
    private readonly StubFixture _stub;

    public JobsTests(StubFixture stub) => _stub = stub;

    [Fact]
    public async Task JobListingFiltersAndShowsTheSkillsHintUntilTheProfileHoldsAMatchingSkill()
    {
        using var context = PortalContext.Create(_stub, "sam.newcomer");
        var cut = context.Render<JobListing>();
        // The first page holds four cards. Settle lets the page's follow-up render finish before
        // the filter inputs are used.
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindComponents<JobsCard>().Count), Canned.Wait);
        Canned.Settle(cut);

        // Both the input and the change event are raised, as a browser does when a field is edited
        // and left. The title filter then leaves the two internships.
        Canned.Raise(cut, () => cut.Find("input[placeholder='Search title']").InputAsync("intern"));
        Canned.Raise(cut, () => cut.Find("input[placeholder='Search title']").ChangeAsync("intern"));
        cut.WaitForAssertion(() => Assert.Equal(
            ["Threat Intelligence Intern", "Penetration Testing Intern"],
            cut.FindComponents<JobsCard>().Select(card => card.Instance.Job.Title.Value)), Canned.Wait);

        // sam lists no skills, so no job matches him.
        Canned.Raise(cut, () => cut.FindAll("select")[0].ChangeAsync("Matching"));
        // With no matching job, the listing shows no cards and instead links to /profile.
        cut.WaitForAssertion(() => Assert.Equal("/profile", cut.Find("a[href='/profile']").GetAttribute("href")), Canned.Wait);
        Assert.Empty(cut.FindComponents<JobsCard>());

        // He adds THREAT KNOWLEDGE to his profile, which the threat intelligence internship asks for.
        var added = await _stub.ClientFor("sam.newcomer").PostAsJsonAsync(SkillControllerRoutes.SetSkills(), new[] { new RequestOfSkills { Id = 7 } });
        added.EnsureSuccessStatusCode();
        // Choosing Matching again reloads the listing. The earlier "intern" title filter still
        // applies, so only the internship that asks for the skill remains.
        Canned.Raise(cut, () => cut.FindAll("select")[0].ChangeAsync("Matching"));
        cut.WaitForAssertion(() => Assert.Equal(["Threat Intelligence Intern"],
            cut.FindComponents<JobsCard>().Select(card => card.Instance.Job.Title.Value)), Canned.Wait);
    }

    [Theory]
    [InlineData("Search title", "Title", "soc")]
    [InlineData("Search company name", "Company", "Northwind")]
    [InlineData("Search job location", "Location", "Remote")]
    public void JobFiltersPutEachTextFilterInTheQueryAndDropItWhenCleared(string placeholder, string key, string value)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        // The route object starts empty; the component fills it, and the test reads the same
        // instance back.
        var routes = new LegacyJobsControllerRoutes();
        var applied = 0;
        var cut = context.Render<JobFilters>(p => p
            .Add(x => x.QueryFilters, routes)
            .Add(x => x.OnFilterApplied, () => applied++));
        // The filter fires once on its first load, so the count is 1 before any typing and 2 after
        // one committed change.
        cut.WaitForAssertion(() => Assert.Equal(1, applied), Canned.Wait);
        Canned.Settle(cut);

        // The input event carries padded text and the change event the bare value. The built route
        // then holds the bare value, e.g. Title=soc between Match and the paging parameters.
        Canned.Raise(cut, () => cut.Find($"input[placeholder='{placeholder}']").InputAsync($" {value} "));
        Canned.Raise(cut, () => cut.Find($"input[placeholder='{placeholder}']").ChangeAsync(value));

        cut.WaitForAssertion(() => Assert.Equal(2, applied), Canned.Wait);
        Assert.Equal($"api/legacy/jobs/listing?Match=Interesting&{key}={value}&PageNumber=1&PageSize=4",
            routes.GetJobListingRoute(1, 4));

        Canned.Raise(cut, () => cut.Find($"input[placeholder='{placeholder}']").InputAsync(""));
        Canned.Raise(cut, () => cut.Find($"input[placeholder='{placeholder}']").ChangeAsync(""));

        // Clearing the field removes the key from the query, so the indexer returns null rather
        // than an empty string.
        Assert.Null(routes.QueryParameters[key]);
    }

    [Fact]
    public void JobFiltersSendTheTypeIdTheDateCutoffAndTheMatchCriterion()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var routes = new LegacyJobsControllerRoutes();
        var cut = context.Render<JobFilters>(p => p.Add(x => x.QueryFilters, routes));
        // The type select is ready once its six options have loaded, and the match criterion
        // starts as Interesting.
        cut.WaitForAssertion(() => Assert.Equal(6, cut.FindAll("select")[1].QuerySelectorAll("option").Length), Canned.Wait);
        Canned.Settle(cut);
        Assert.Equal("Interesting", routes.QueryParameters["Match"]);

        Assert.Equal("Internship", cut.FindAll("select")[1].QuerySelectorAll("option")[3].TextContent);
        // Selects are addressed by position: index 0 is the match criterion, 1 the job type and 2
        // the date range. The type value 43 is passed through unchanged as Type.
        Canned.Raise(cut, () => cut.FindAll("select")[1].InputAsync("43"));
        Canned.Raise(cut, () => cut.FindAll("select")[1].ChangeAsync("43"));
        var dateOption = cut.FindAll("select")[2].QuerySelectorAll("option")[2];
        Assert.Equal("Last 7 days", dateOption.TextContent);
        Canned.Raise(cut, () => cut.FindAll("select")[2].InputAsync(dateOption.GetAttribute("value")));
        Canned.Raise(cut, () => cut.FindAll("select")[2].ChangeAsync(dateOption.GetAttribute("value")));
        Canned.Raise(cut, () => cut.FindAll("select")[0].ChangeAsync("Matching"));

        Assert.Equal("43", routes.QueryParameters["Type"]);
        Assert.Equal("Matching", routes.QueryParameters["Match"]);
        // Date holds a UTC cutoff in MM/dd/yyyy HH:mm:ss. For Last 7 days it must fall within a
        // minute of seven days before now.
        var since = DateTime.ParseExact(routes.QueryParameters["Date"]!, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.InRange(DateTime.UtcNow.AddDays(-7) - since, TimeSpan.Zero, TimeSpan.FromMinutes(1));

        // Back to "Choose...": the empty value removes the type filter.
        Canned.Raise(cut, () => cut.FindAll("select")[1].InputAsync(""));
        Canned.Raise(cut, () => cut.FindAll("select")[1].ChangeAsync(""));
        Assert.Null(routes.QueryParameters["Type"]);
    }

    [Fact]
    public void JobListingPagesThroughAllJobsAndOpensOne()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = context.Render<JobListing>();
        cut.WaitForAssertion(() => Assert.Equal(4, cut.FindComponents<JobsCard>().Count), Canned.Wait);
        Canned.Settle(cut);
        Assert.Equal("Junior SOC Analyst", cut.FindComponents<JobsCard>()[0].Instance.Job.Title.Value);
        // 10 seeded jobs at 4 a page: the pager offers 3 pages.
        Assert.Equal(3, cut.FindAll(".rz-pager-page").Count);
        Assert.Contains("3 days ago", cut.FindComponents<JobsCard>()[2].Find("span:last-of-type").TextContent);

        // Clicking the third pager entry shows the last page, which holds 10 − 8 = 2 jobs.
        Canned.Raise(cut, () => cut.FindAll(".rz-pager-page")[2].ClickAsync(new MouseEventArgs()));
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindComponents<JobsCard>().Count), Canned.Wait);
        // Older than 30 days: the card says "+30" instead of the count.
        Assert.Contains("+30", cut.FindComponents<JobsCard>()[1].Find("span:last-of-type").TextContent);

        // The button on a card navigates to that job's details route by its id.
        Canned.Raise(cut, () => cut.FindComponents<JobsCard>()[1].Find("button").ClickAsync(new MouseEventArgs()));

        Assert.EndsWith("/jobs/details/110", context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void JobDetailsShowsTheJobTheRecruiterOnApplyAndTheCoursesInProgress()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        context.Services.AddSingleton(Canned.Client(_stub, "alex.student"));
        // The details page also loads the user's enrolled courses, which the Canned table answers
        // with one course at 40 percent.
        var cut = context.Render<JobDetails>(p => p.Add(x => x.Id, 101));

        cut.WaitForAssertion(() => Assert.Contains("Junior SOC Analyst", cut.Find("h5").TextContent), Canned.Wait);
        Assert.Equal("Rotating shifts", cut.Find("li").TextContent);
        // The recruiter block starts with the hidden class. The button swaps it for the sliding
        // class and reveals the mailto link.
        Assert.Equal("recruiter_info_hidden", cut.Find("[class^=recruiter_info]").ClassName);
        Canned.Raise(cut, () => cut.Find("button").ClickAsync(new MouseEventArgs()));
        Assert.Equal("mailto:talent@northwind-security.example", cut.Find(".recruiter_info_anchor").GetAttribute("href"));
        Assert.Equal("recruiter_info slideDown", cut.Find("[class^=recruiter_info]").ClassName);

        var board = cut.FindComponent<CoursesCardDataBoard>();
        board.WaitForAssertion(() => Assert.Contains("Network Defense", board.Markup), Canned.Wait);
        Assert.Equal("https://learn.example/network-defense", board.Find("a[target=_blank]").GetAttribute("href"));
        Assert.Contains("40%", board.Markup);
    }

    [Fact]
    public void JobDetailsOfAnUnknownJobGoesBackToTheListing()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        context.Services.AddSingleton(Canned.Client(_stub, "alex.student"));
        var navigation = context.Services.GetRequiredService<NavigationManager>();

        // An id the stub server does not know makes the page navigate back to /jobs instead of
        // showing details.
        var cut = context.Render<JobDetails>(p => p.Add(x => x.Id, 999));

        cut.WaitForAssertion(() => Assert.EndsWith("/jobs", navigation.Uri), Canned.Wait);
    }
}

/// <summary>
/// The API client the pages inject, with answers for the few routes of other areas that these
/// pages reach but this area's stand-in does not serve; everything else goes to the stand-in.
/// </summary>
internal static class Canned
{
    /// <summary>
    /// Keys are request paths only, compared exactly. A query string does not change the match, and
    /// a path without the trailing slash is not answered.
    /// </summary>
    private static readonly Dictionary<string, string> Answers = new()
    {
        ["/api/externalCourses/enrolled/"] =
            """{"externalCourses":[{"id":"c1","courseName":"Network Defense","coursePath":"https://learn.example/network-defense","completionPercent":40}]}""",
        ["/api/payment/prices-and-free-trial-in-days"] = "[]",
    };

    /// <summary>Long enough for a busy machine; bUnit's default is one second.</summary>
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Lets the renderer finish the work already queued (a component's own render after its
    /// OnInitializedAsync), so the next event goes to handlers that are current.
    /// </summary>
    public static void Settle<T>(IRenderedComponent<T> cut) where T : IComponent => cut.InvokeAsync(() => { }).GetAwaiter().GetResult();

    /// <summary>
    /// Finds the element and raises the event on the renderer's dispatcher, then waits for the
    /// handler. The sync Click/Input/Change/Submit only queue the event while the dispatcher is busy
    /// (a page still loading), so it can land after the next assert, or on an element a render has
    /// replaced since it was found, whose handler is gone.
    /// </summary>
    public static void Raise<T>(IRenderedComponent<T> cut, Func<Task> raise) where T : IComponent => cut.InvokeAsync(raise).GetAwaiter().GetResult();

    /// <summary>
    /// Copies the Authorization header from the stub fixture's client for the user, so forwarded
    /// requests carry the same credentials. A null user gets whatever header that client has.
    /// </summary>
    public static HttpClient Client(StubFixture stub, string? username)
    {
        var client = new HttpClient(new Handler { InnerHandler = new HttpClientHandler() }) { BaseAddress = new Uri(stub.BaseUrl) };
        client.DefaultRequestHeaders.Authorization = stub.ClientFor(username).DefaultRequestHeaders.Authorization;
        return client;
    }

    private sealed class Handler : DelegatingHandler
    {
        /// <summary>
        /// Matching paths get a 200 JSON response without any network call. Other paths pass to the
        /// inner HttpClientHandler and so to the BaseAddress.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            Answers.TryGetValue(request.RequestUri!.AbsolutePath, out var json)
                ? Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") })
                : base.SendAsync(request, cancellationToken);
    }
}
