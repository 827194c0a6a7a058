/*
 * Drives the company-facing Blazor pages through bUnit. Each test builds a fresh render context
 * signed in as riley.recruiter with the Company role, acts on the page, and then checks the
 * markup. Through a separate HTTP client for the same account, it also checks what the API returns
 * afterwards. Every test shares one StubFixture for the class, and nothing here resets it, so
 * saved changes such as a renamed company, a new, edited or deleted job, or a toggled publish
 * state remain for later tests in the class. Pages load their data after the first render, so
 * assertions are wrapped in WaitForAssertion. Pages that read the URL get it by navigating before
 * the component is rendered.
 */
using System.Net;
using System.Net.Http.Json;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Components.Job.CompanyJobs;
using BrisaRix.Portal.Client.Components.Profile;
using BrisaRix.Portal.Client.Components.Students;
using BrisaRix.Portal.Client.Pages.Company;
using BrisaRix.Portal.Client.Pages.Company.Jobs;
using BrisaRix.Portal.Client.Pages.Company.Students;
using BrisaRix.Portal.Client.Shared;
using BrisaRix.Portal.Client.ViewModels.Jobs.CompanyJobs;
using BrisaRix.Portal.Shared.Responses.CompanyController;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Tests.Support;
using Bunit;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;

namespace BrisaRix.Portal.Tests;

/// <summary>The company pages, signed in as riley.recruiter (role Company) against the stand-in.</summary>
public class CompanyTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// The one account behind both the rendered pages and the direct API reads, so UI and API agree
    /// on whose data is shown.
    /// </summary>
    private const string Recruiter = "riley.recruiter";
    /// <summary>
    /// Page 1 with a size of 50 of the company's own posts. Tests treat its Count and JobListing as
    /// the complete list, which holds only while the company has at most 50 posts.
    /// </summary>
    private const string OwnJobs = "api/jobs/company?PageNumber=1&PageSize=50";
    /// <summary>
    /// Upper bound for each WaitForAssertion retry loop.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
    private readonly StubFixture _stub;

    public CompanyTests(StubFixture stub) => _stub = stub;

    [Fact]
    public async Task CompanyProfileShowsTheCompanyAndSavesAnEdit()
    {
        using var context = Company();
        // CompanyProfile takes the signed-in user as a cascading value, so it is fetched from the
        // API for the same account first.
        var user = await PortalContext.CurrentUserAsync(_stub, Recruiter);
        var cut = context.Render<CompanyProfile>(p => p.AddCascadingValue(user));
        // The seeded company name must be shown before editing starts; otherwise the clicks could
        // hit a form that is still loading.
        cut.WaitForAssertion(() => Assert.Equal("Acme Security", cut.Find("h4").TextContent), Wait);

        // Find and fire together: the page re-renders its form while it settles.
        await cut.InvokeAsync(() => cut.Find(".view-form button").Click());
        // Input 0 is the company name. Input 1 takes only part of the recruiter name: the API
        // later reports "Riley Jo Chen", so the rest comes from data not typed here.
        await cut.InvokeAsync(() => cut.FindAll(".edit-form input.form-control")[0].Change("Acme Security Labs"));
        await cut.InvokeAsync(() => cut.FindAll(".edit-form input.form-control")[1].Change("Riley Jo"));
        await cut.InvokeAsync(() => cut.Find(".edit-form form").Submit());

        cut.WaitForAssertion(() => Assert.Equal("Acme Security Labs", cut.Find("h4").TextContent), Wait);
        // A successful save hides the edit form again by adding the d-none class.
        Assert.Contains("d-none", cut.Find(".edit-form").ClassName);
        // Reading back through the API proves the edit was stored and not only displayed.
        var saved = await Api<ResponseOfGetCompany>("api/company");
        Assert.Equal(("Acme Security Labs", "Riley Jo Chen"), (saved.CompanyName, saved.RecruiterName));
    }

    [Fact]
    public async Task JobPostsListsTheCompanysOwnPostsPageByPage()
    {
        using var context = Company();
        var cut = context.Render<JobPosts>();
        // The pager's first page shows 8 cards.
        cut.WaitForAssertion(() => Assert.Equal(8, cut.FindAll(".job_card").Count), Wait);
        var own = await Api<ResponseOfGetJobs>(OwnJobs);

        cut.Find(".rz-pager-next").Click();

        // Page 2 holds whatever is left after the first 8. For example, 11 own posts would leave 3
        // cards here.
        cut.WaitForAssertion(() => Assert.Equal(own.Count - 8, cut.FindAll(".job_card").Count), Wait);
        Assert.DoesNotContain(cut.FindAll(".job_card h6"), h => h.TextContent == "Help Desk Technician");
    }

    /// <summary>
    /// After one click, job 1 shows Publish with StatusId 2 and job 3 shows Unpublish with StatusId
    /// 1, so the two cases toggle in opposite directions.
    /// </summary>
    [Theory]
    [InlineData(1, "Publish", 2)]
    [InlineData(3, "Unpublish", 1)]
    public async Task JobCardPublishesAndUnpublishes(int jobId, string buttonAfter, int statusAfter)
    {
        using var context = Company();
        var job = await Api<ResponseOfGetJobs.Job>($"api/jobs/{jobId}");
        var cut = context.Render<JobDetails>(p => p.Add(c => c.Job, new CompanyJobViewModel(job)));
        // The company name label appearing shows the card has loaded before its buttons are used.
        cut.WaitForAssertion(() => Assert.Equal("Acme Security", cut.Find("label").TextContent), Wait);

        // The second button is the publish toggle. Both its new caption and the job's StatusId
        // from the API are checked.
        cut.FindAll("button")[1].Click();

        cut.WaitForAssertion(() => Assert.Equal(buttonAfter, cut.FindAll("button")[1].TextContent.Trim()), Wait);
        Assert.Equal(statusAfter, (await Api<ResponseOfGetJobs.Job>($"api/jobs/{jobId}")).StatusId);
    }

    [Fact]
    public async Task ManageJobCreatesAPost()
    {
        using var context = Company();
        var nav = context.Services.GetRequiredService<NavigationManager>();
        var cut = context.Render<ManageJob>();

        // Fields are located by their placeholder text rather than by label or id.
        cut.Find("input[placeholder='Software Developer']").Input("Red Team Operator");
        // Option value 4 comes back as the created post's TypeId.
        cut.Find("select").Change("4");
        cut.Find("input[placeholder='Boston']").Input("New York City");
        cut.Find("input[placeholder='Massachusetts']").Input("New York");
        cut.Find("input[placeholder='USA']").Input("USA");
        cut.Find("textarea").Change("Emulate adversaries and report what you find.");
        cut.Find("form").Submit();

        // The redirect to the list marks the end of the submit, so the API is queried only after
        // it.
        cut.WaitForAssertion(() => Assert.EndsWith("/job-posts", nav.Uri), Wait);
        // Exactly one post with this title must exist among the company's own posts.
        var created = Assert.Single((await Api<ResponseOfGetJobs>(OwnJobs)).JobListing, j => j.Title == "Red Team Operator");
        // The location is stored as city, state and country joined with ", ".
        Assert.Equal(("New York City, New York, USA", 4), (created.Location, created.TypeId));
    }

    [Fact]
    public async Task ManageJobEditsAPostLoadedIntoTheForm()
    {
        using var context = Company();
        var nav = context.Services.GetRequiredService<NavigationManager>();
        // The id query parameter puts the form into edit mode for job 4.
        var cut = Render<ManageJob>(context, "/manage-job?id=4");
        // Waiting until the form holds the loaded city keeps the typed edits from landing in a
        // form that is still being filled.
        cut.WaitForAssertion(() => Assert.Equal("Austin", cut.Find("input[placeholder='Boston']").GetAttribute("value")), Wait);
        Assert.Equal(("Texas", "USA"), (cut.Find("input[placeholder='Massachusetts']").GetAttribute("value"), cut.Find("input[placeholder='USA']").GetAttribute("value")));

        cut.Find("input[placeholder='Boston']").Input("Dallas");
        cut.Find("input[placeholder='Software Developer']").Input("Senior Cloud Security Engineer");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.EndsWith("/job-posts", nav.Uri), Wait);
        var job = await Api<ResponseOfGetJobs.Job>("api/jobs/4");
        // The stored location is rebuilt from the split fields, and the job keeps StatusId 1.
        Assert.Equal(("Senior Cloud Security Engineer", "Dallas, Texas, USA", 1), (job.Title, job.Location, job.StatusId));
    }

    [Fact]
    public async Task ManageJobDeletesAPostOnlyAfterConfirmation()
    {
        using var context = Company();
        var nav = context.Services.GetRequiredService<NavigationManager>();
        var cut = Render<ManageJob>(context, "/manage-job?id=5");
        // A non-empty title shows that job 5 has been loaded into the form.
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.Find("input[placeholder='Software Developer']").GetAttribute("value") ?? ""), Wait);

        cut.FindAll("button").First(b => b.TextContent.Contains("Delete Job")).Click();
        // The first click only opens a confirmation that offers a Yes button.
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll("button"), b => b.TextContent.Trim() == "Yes"), Wait);
        // Job 5 still exists at this point, proving the first click deleted nothing.
        Assert.Equal(HttpStatusCode.OK, (await _stub.ClientFor(Recruiter).GetAsync("api/jobs/5")).StatusCode);
        cut.FindAll("button").First(b => b.TextContent.Trim() == "Yes").Click();

        cut.WaitForAssertion(() => Assert.EndsWith("/job-posts", nav.Uri), Wait);
        // Once Yes is confirmed, the API answers 404 for the job.
        Assert.Equal(HttpStatusCode.NotFound, (await _stub.ClientFor(Recruiter).GetAsync("api/jobs/5")).StatusCode);
    }

    [Fact]
    public async Task ManageJobRefusesAnEmptyPostWithTheResourceMessages()
    {
        using var context = Company();
        var before = (await Api<ResponseOfGetJobs>(OwnJobs)).Count;
        var cut = context.Render<ManageJob>();

        // The form is submitted with every field blank.
        cut.Find("form").Submit();

        // Exactly these two validation messages appear, in this order.
        Assert.Equal(["Title cant be in any language", "Description cant be in any language"],
            cut.FindAll(".validation-message").Select(m => m.TextContent));
        // The unchanged count shows no post was created.
        Assert.Equal(before, (await Api<ResponseOfGetJobs>(OwnJobs)).Count);
    }

    [Fact]
    public void ManageJobSendsAnotherCompanysPostBackToTheList()
    {
        using var context = Company();
        var nav = context.Services.GetRequiredService<NavigationManager>();
        // Job 11 is not one of the recruiter's posts. The page sends the user back to the list
        // instead of filling the form.
        var cut = Render<ManageJob>(context, "/manage-job?id=11");

        cut.WaitForAssertion(() => Assert.EndsWith("/job-posts", nav.Uri), Wait);
        // The title stays empty, so none of the other company's post reached the form.
        Assert.Equal(string.Empty, cut.Find("input[placeholder='Software Developer']").GetAttribute("value") ?? string.Empty);
    }

    [Fact]
    public void HireNowListsCandidatesPageByPageAndSearchesByNameOrJobTitle()
    {
        using var context = Company();
        var cut = context.Render<HireNow>();
        cut.WaitForAssertion(() => Assert.Equal(8, Names(cut).Length), Wait);

        cut.Find(".rz-pager-next").Click();
        // Page 2 shows these three candidates, in this order.
        cut.WaitForAssertion(() => Assert.Equal(["Noah Schmidt", "Amara Diallo", "Ethan Brooks"], Names(cut)), Wait);

        cut.Find("input[placeholder='Search by Job Title or Name']").Input("analyst");

        // The search text matches these four by name or job title, and the result replaces the
        // paged listing.
        cut.WaitForAssertion(() => Assert.Equal(["Alex Rivera", "Mateo Garcia", "Hana Kim", "Sofia Rossi"], Names(cut)), Wait);
    }

    /// <summary>
    /// With the same skill and badge chosen, Interesting lists Sofia Rossi in addition to the two
    /// students that Matching lists.
    /// </summary>
    [Theory]
    [InlineData("Interesting", new[] { "Alex Rivera", "Liam Walsh", "Sofia Rossi" })]
    [InlineData("Matching", new[] { "Alex Rivera", "Liam Walsh" })]
    public async Task HireNowFiltersBySkillsAndBadgesWithTheMatchingChoice(string matching, string[] expected)
    {
        using var context = Company();
        var cut = context.Render<HireNow>();
        cut.WaitForAssertion(() => Assert.Equal(8, Names(cut).Length), Wait);
        var listing = cut.FindComponent<StudentListing>();

        // The handler is called directly inside InvokeAsync because a state change made outside an
        // event must run on the renderer's dispatcher.
        await listing.InvokeAsync(() => listing.Instance.ChangeMatchingFilterAsync(new ChangeEventArgs { Value = matching }));
        await Choose(cut, new List<int> { 3 }); // technical skill 3, NETWORK TROUBLESHOOTING
        await Choose(cut, new List<string> { "b-net-basics" }); // Network Basics

        // Only Alex and Liam's cards show the matched skill label, even in the Interesting case.
        cut.WaitForAssertion(() => Assert.Equal(expected, Names(cut)), Wait);
        // The cards show the profile skills the filter matched on.
        cut.WaitForAssertion(() => Assert.Equal(["Alex Rivera", "Liam Walsh"], cut.FindComponents<UserCard>()
            .Where(c => c.FindAll("label").Any(l => l.TextContent == "NETWORK TROUBLESHOOTING"))
            .Select(c => c.Find("h6.text-truncate").TextContent)), Wait);
    }

    [Fact]
    public void ContactedListsOnlyTheStudentsTheCompanyHasContacted()
    {
        using var context = Company();
        var cut = context.Render<Contacted>();

        // Only the students this company has contacted are listed, in this order.
        cut.WaitForAssertion(() => Assert.Equal(["Alex Rivera", "Mateo Garcia", "Sofia Rossi"], Names(cut)), Wait);
    }

    [Fact]
    public void StudentProfileCardShowsOnlyTheStudentLastGivenWithThatStudentsChat()
    {
        using var context = Company();
        var cut = context.Render<ProfileInformation>(p => p
            .Add(c => c.UserSubject, _stub.Users.FindByUsername("alex.student")!.Sub)
            .AddCascadingValue<Action<CommonLayoutSection.OpenChatParams>>(_ => { }));
        // Alex appears in the contacted list above, so his card offers Open Chat.
        cut.WaitForAssertion(() => Assert.Equal("Open Chat", cut.Find(".contact-btn-container button").TextContent), Wait);

        // Re-rendering with a new UserSubject must reload the card for Priya, who has not been
        // contacted and so gets Contact Candidate.
        cut.Render(p => p.Add(c => c.UserSubject, _stub.Users.FindByUsername("priya.nair")!.Sub));
        cut.WaitForAssertion(() => Assert.Contains("Priya Nair", cut.Markup), Wait);
        Assert.Equal("Contact Candidate", cut.Find(".contact-btn-container button").TextContent);

        // A subject the API does not know leaves no earlier student on the card.
        cut.Render(p => p.Add(c => c.UserSubject, "no-such-student"));
        // An unknown subject must clear the earlier student rather than keep showing Priya.
        cut.WaitForAssertion(() => Assert.DoesNotContain("Priya Nair", cut.Markup), Wait);
    }

    [Fact]
    public void StudentProfileListsTheCoursesThatStudentCompleted()
    {
        using var context = Company();
        // StudentProfile reads id and sub from the query string, so the URL is set before
        // rendering.
        context.Services.GetRequiredService<NavigationManager>()
            .NavigateTo("/hire-now/details?id=1&sub=" + _stub.Users.FindByUsername("alex.student")!.Sub);
        var cut = context.Render<StudentProfile>();

        // Alex finished Introduction to Cybersecurity; Networking Fundamentals is at 40%.
        cut.WaitForAssertion(() => Assert.Equal(["Introduction to Cybersecurity"],
            cut.FindAll(".courses .row .card-container h2").Select(h => h.TextContent)), Wait);
    }

    [Theory]
    [InlineData("/hire-now/details?id=1")]
    [InlineData("/hire-now/details?sub=c36b2b27-4c7f-44d7-a4df-32f188280afa")]
    public void StudentProfileWithoutBothKeysGoesBackToHireNow(string route)
    {
        using var context = Company();
        var nav = context.Services.GetRequiredService<NavigationManager>();
        // Each case leaves out one of the two keys, either sub or id.
        nav.NavigateTo(route);
        // Without a router the page would stay and read the new (empty) query again, so the way out is only noted.
        var targets = new List<string>();
        // The handler records each attempted navigation and then cancels it.
        using var _ = nav.RegisterLocationChangingHandler(change =>
        {
            lock (targets) targets.Add(change.TargetLocation);
            change.PreventNavigation();
            return ValueTask.CompletedTask;
        });
        // The redirect is attempted during the first render, so the list is checked straight after
        // without waiting.
        context.Render<StudentProfile>();

        // Exactly one redirect is attempted, to /hire-now, whichever key is missing.
        lock (targets) Assert.Equal(["/hire-now"], targets);
    }

    [Theory]
    [InlineData("/company-profile")]
    [InlineData("/job-posts")]
    [InlineData("/manage-job")]
    [InlineData("/hire-now")]
    [InlineData("/hire-now/details?id=1&sub=x")]
    [InlineData("/contacted-students")]
    public void CompanyPagesSendOtherSignedInUsersHome(string route)
    {
        // A student signed in without the Company role.
        using var context = PortalContext.Create(_stub, "alex.student");
        var nav = context.Services.GetRequiredService<NavigationManager>();
        nav.NavigateTo(route);

        // Rendering App routes the URL that was set above.
        context.Render<App>();

        // Every company route ends on /home for this user.
        Assert.EndsWith("/home", nav.Uri);
    }

    /// <summary>Sets the first filter dropdown of that type as the user would: the new value, then its Change.</summary>
    private static Task Choose<T>(IRenderedComponent<HireNow> cut, T value)
    {
        // Index 0 takes the first dropdown whose value type is T. In the calls above, int selects
        // the skill filter and string the badge filter.
        var dropDown = cut.FindComponents<RadzenDropDown<T>>()[0];
        return dropDown.InvokeAsync(async () =>
        {
            // ValueChanged runs first, so the Change handler sees the new value already bound.
            await dropDown.Instance.ValueChanged.InvokeAsync(value);
            await dropDown.Instance.Change.InvokeAsync(value);
        });
    }

    /// <summary>
    /// Card names are the h6.text-truncate headings, in rendered order.
    /// </summary>
    private static string[] Names<T>(IRenderedComponent<T> cut) where T : IComponent =>
        cut.FindAll("h6.text-truncate").Select(h => h.TextContent).ToArray();

    /// <summary>
    /// Navigating first lets the component read its query string on its first render.
    /// </summary>
    private static IRenderedComponent<T> Render<T>(BunitContext context, string uri) where T : IComponent
    {
        context.Services.GetRequiredService<NavigationManager>().NavigateTo(uri);
        return context.Render<T>();
    }

    /// <summary>
    /// Each call creates a new context that the test must dispose, which the tests do with using.
    /// </summary>
    private BunitContext Company() => PortalContext.Create(_stub, Recruiter, "Company");

    /// <summary>
    /// Reads API data directly as the recruiter, bypassing the UI. A null body is treated as
    /// impossible.
    /// </summary>
    private async Task<T> Api<T>(string path) => (await _stub.ClientFor(Recruiter).GetFromJsonAsync<T>(path))!;
}
