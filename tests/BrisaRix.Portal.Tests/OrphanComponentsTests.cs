/*
 * Renders single portal client components in a bUnit context that PortalContext.Create builds for
 * each test against the shared StubFixture. The context is signed in as the given user name, or as
 * nobody when the name is null. The tests check markup, JS interop calls, callbacks and
 * navigation. Components that load data are checked with WaitForAssertion, because their markup
 * changes after the request returns; static components are checked right after rendering. Culture
 * changes are undone in a finally block so that later tests run under the process's original
 * culture.
 */
using System.Globalization;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Courses;
using BrisaRix.Portal.Client.Components.DataVisualization;
using BrisaRix.Portal.Client.Components.Events;
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Client.Components.Leaderboard;
using BrisaRix.Portal.Client.Components.Profile;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Shared;
using BrisaRix.Portal.Client.ViewModels.Events;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.EventsController.ResponseOfGetEventListing;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Tests.Support;
using Bunit;
using Microsoft.AspNetCore.Components;
using static BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetExternalCourses;

#pragma warning disable CS0618 // CoursesFiltersClient is marked obsolete in the portal

namespace BrisaRix.Portal.Tests;

/// <summary>The 003 components that no page places, each rendered with the data it needs.</summary>
public class OrphanComponentsTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// xUnit hands this one fixture instance to every test in the class, so server state that one
    /// test changes, such as a password, is seen by the others.
    /// </summary>
    private readonly StubFixture _stub;

    public OrphanComponentsTests(StubFixture stub) => _stub = stub;

    [Fact]
    public void LeaderboardListShowsTheRankingHighestFirstAndMarksOwnRow()
    {
        // The third row is the one expected to be highlighted, so which row is marked depends on
        // the user signed in here.
        using var context = PortalContext.Create(_stub, "alex.student");
        var board = context.Render<LeaderboardList>();

        // The grid fills only after its request completes, so the test waits for five rows; a
        // plain assertion would see an empty grid.
        board.WaitForAssertion(() => Assert.Equal(5, board.FindAll("tr.rz-data-row").Count));
        // Each row becomes an array of its trimmed cell texts, for example ["1", "root_rookie",
        // "2310"], so whole rows can be compared at once.
        var rows = board.FindAll("tr.rz-data-row").Select(r => r.QuerySelectorAll("td").Select(td => td.TextContent.Trim()).ToArray()).ToList();
        Assert.Equal(["1", "root_rookie", "2310"], rows[0]);
        Assert.Equal(["3", "alex_r", "1215"], rows[2]);
        // Three highlighted cells means one full row is marked, and the next line ties each of
        // those cells to a text in the third row.
        Assert.Equal(3, board.FindAll("div.text-danger.fw-bolder").Count);
        Assert.All(board.FindAll("div.text-danger.fw-bolder"), cell => Assert.Contains(cell.TextContent.Trim(), rows[2]));
    }

    [Fact]
    public void LeaderboardListSaysNotAvailableWhenTheRequestFails()
    {
        // Nobody is signed in, and the test expects the ranking request to fail in that case.
        using var context = PortalContext.Create(_stub, null);
        var board = context.Render<LeaderboardList>();

        // The message shows only after the failed request has completed, so the check has to wait
        // for it.
        board.WaitForAssertion(() => Assert.Equal("Ranking not available", board.Find("span.fst-italic").TextContent));
    }

    [Fact]
    public void StaticDataComponentsRenderTheirData()
    {
        using var context = PortalContext.Create(_stub, "alex.student");

        var list = context.Render<DataList>();
        Assert.Equal(5, list.FindAll(".secondary__grey").Count);
        Assert.Contains("player_alpha", list.FindAll(".secondary__grey")[0].TextContent);

        // Radzen charts measure their container through a JS call, so this mocks
        // Radzen.createChart to return a 600 by 300 rectangle; with that size the series path gets
        // drawn.
        context.JSInterop.Setup<Radzen.Blazor.Rendering.Rect>("Radzen.createChart", _ => true).SetResult(new() { Width = 600, Height = 300 });
        var chart = context.Render<LineChart>();
        // The line's path "M x y L x y ...": one point a month; y grows downwards, so May (314000) is the lowest and Dec (394000) the highest.
        var ys = chart.Find(".rz-line-series path").GetAttribute("d")!.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Where(t => t is not ("M" or "L")).Where((_, i) => i % 2 == 1).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
        // One y value for each month.
        Assert.Equal(12, ys.Length);
        // Array.IndexOf returns the first match, so if two months tied, the earlier one would be
        // reported.
        Assert.Equal([4, 11], new[] { Array.IndexOf(ys, ys.Max()), Array.IndexOf(ys, ys.Min()) });
        Assert.Equal("Jan", chart.Find(".rz-tick-text").TextContent);

        // The single value 40 must drive both the bar's inline width and its label.
        var progress = context.Render<ProgramProgress>(p => p.Add(c => c.Value, 40));
        Assert.Equal("width: 40%", progress.Find(".progress-bar").GetAttribute("style"));
        // DOM TextContent joins the text of child nodes with no separator, which gives
        // "40%Completed".
        Assert.Equal("40%Completed", progress.Find("p.completed").TextContent);

        var discord = context.Render<DiscordImageLink>();
        // The href is the test host's base address plus the external Discord route, so it changes
        // if that base address changes.
        Assert.Equal("http://localhost:5100/external/discord", discord.Find("a").GetAttribute("href"));
        Assert.Equal("_blank", discord.Find("a").GetAttribute("target"));

        var carousel = context.Render<MenuPagesCarousel>();
        // The cards keep this order, and the last one reuses the Discord link that
        // DiscordImageLink renders.
        Assert.Equal(["/pathways", "/courses", "/student-profile", "http://localhost:5100/external/discord"],
            carousel.FindAll("a.card").Select(a => a.GetAttribute("href") ?? "").ToArray());
        // Assert.Single fails on zero active slides as well as on several.
        Assert.Single(carousel.FindAll(".carousel-item.active"));

        Assert.Contains("Free", context.Render<SubscriptionCardDefault>().Find("h2").TextContent);
    }

    [Fact]
    public void NotificationBarLinksToJobsUntilDismissed()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var bar = context.Render<NotificationBar>(p => p.Add(b => b.JobPathTitle, "SOC Analyst"));

        Assert.Equal("SOC Analyst", bar.Find("a[href='/jobs']").TextContent);
        // The bar's only button dismisses it, after which the component renders no markup at all.
        bar.Find("button").Click();
        Assert.Empty(bar.Markup.Trim());
    }

    [Theory]
    [InlineData(true, "_blank")]
    [InlineData(false, "_self")]
    public void ExternalEventsCardOpensTheEventWhereAsked(bool openNewPage, string target)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var @event = new EventViewModel(new Event
        {
            Id = 7, Title = "Blue Team Meetup", EventDescription = "Hands-on <b>defence</b>",
            ImageUrl = "/img/meetup.png", EventUrl = "https://events.example/blue-team",
        });
        var card = context.Render<ExternalEventsCard>(p => p.Add(c => c.Event, @event).Add(c => c.OpenNewPage, openNewPage));

        Assert.Equal("Blue Team Meetup", card.Find("img").GetAttribute("alt"));
        card.Find("a.big-button").Click();

        // bUnit's VerifyInvoke fails unless "open" was called exactly once, and it returns that
        // call.
        var open = context.JSInterop.VerifyInvoke("open");
        // Per the InlineData, OpenNewPage true gives "_blank" and false gives "_self".
        Assert.Equal(["https://events.example/blue-team", target], open.Arguments);
    }

    [Fact]
    public void SubscriptionCardsShowPricesMarkTheCurrentPlanAndReportTheChoice()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        (string, UserRoles)? chosen = null;
        List<ResponseOfGetPortalSubscriptionPrice> prices =
        [
            new() { PriceId = "price_premium", Amount = 9.99m },
            new() { PriceId = "price_pro", Amount = 19.99m },
            new() { PriceId = "price_elite", Amount = 29.5m },
        ];
        // The cascaded user has the Pro role, so the second card (price_pro) should be shown as
        // the current plan.
        var cards = context.Render<SubscriptionCards>(p => p
            .AddCascadingValue(new ResponseOfGetUser { Roles = ["Pro"] })
            .Add(c => c.SubscriptionPrices, prices)
            .Add(c => c.OnTrySubscribeUser, choice => chosen = choice));

        // The decimals print with their own scale, so 29.5m shows as "$29.5" and is not padded to
        // two places.
        Assert.Equal(["$9.99", "$19.99", "$29.5"], cards.FindAll("h2.card-title").Select(h => h.TextContent).ToArray());
        var buttons = cards.FindAll("button");
        Assert.Equal(["Subscribe", "Currently subscribed", "Subscribe"], buttons.Select(b => b.TextContent).ToArray());
        Assert.Contains("disabled", buttons[1].ClassName);

        // Clicking the third card must report price_elite together with UserRoles.Elite.
        buttons[2].Click();
        Assert.Equal(("price_elite", UserRoles.Elite), chosen);
    }

    /// <summary>
    /// Course 4 is the only one without Python in its name, and course 2 has a Spanish title and an
    /// S-prefixed number. The start dates put them in the order 3, 2, 1, 4 from newest to oldest.
    /// </summary>
    private static readonly Course[] Catalog =
    [
        new() { Id = "1", CourseName = "Intro to Python", CourseNumber = "C101", StartDate = new DateTime(2024, 1, 10) },
        new() { Id = "2", CourseName = "Python en español", CourseNumber = "S201", StartDate = new DateTime(2024, 3, 10) },
        new() { Id = "3", CourseName = "Advanced Python", CourseNumber = "C301", StartDate = new DateTime(2024, 6, 10) },
        new() { Id = "4", CourseName = "Networking Basics", CourseNumber = "C102", StartDate = new DateTime(2023, 9, 10) },
    ];

    [Fact]
    public void CoursesFiltersClientKeepsSearchAndOrderAcrossRenders()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        // Counts the OnFilterApplied calls.
        var applied = 0;
        var filters = context.Render<CoursesFiltersClient>(p => p.Add(c => c.Courses, Catalog).Add(c => c.OnFilterApplied, () => applied++));

        // The upper-case search still matches courses 1, 2 and 3, so the match ignores case, and
        // course 4 drops out.
        filters.Find("input").Input("PYTHON");
        filters.FindAll("select")[0].Change("Newest");
        // A render forced from outside checks that the search and the order survive a new render.
        filters.Render();

        // Newest sorts by StartDate in descending order: 3 (June 2024), 2 (March), 1 (January).
        Assert.Equal(["3", "2", "1"], filters.Instance.FilteredCourses.Select(c => c.Id).ToArray());
        // One callback for each change, and there are two changes (search and order), so the count
        // is 2.
        Assert.Equal(2, applied);
    }

    [Theory]
    [InlineData("en-US", new[] { "1", "3", "4" })]
    [InlineData("es-ES", new[] { "2" })]
    public void CoursesFiltersClientStartsWithTheCurrentLanguage(string culture, string[] expected)
    {
        // Saved so that the finally block can restore it whether or not the assertion passes.
        var previous = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            using var context = PortalContext.Create(_stub, "alex.student");
            // No input is given, so the expected ids depend on the culture alone: en-US keeps 1, 3
            // and 4, and es-ES keeps only 2.
            var filters = context.Render<CoursesFiltersClient>(p => p.Add(c => c.Courses, Catalog).Add(c => c.FilterByCurrentLanguage, true));
            Assert.Equal(expected, filters.Instance.FilteredCourses.Select(c => c.Id).ToArray());
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
    }

    /// <summary>
    /// Its URL is fixed (api/externalCourses/enrolled/5, the courses area's endpoint), so only what
    /// the board shows before and after the answer is checked here: its title and its View More
    /// link (the entries' Open links, once in, have the same class but open in a new tab).
    /// </summary>
    [Fact]
    public void EnrolledCoursesCardDataBoardBuildsItsBoard()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var board = context.Render<EnrolledCoursesCardDataBoard>();

        Assert.Equal("Enrolled Courses", board.Find("p.column__titles").TextContent);
        // The :not([target]) selector leaves out the entries' links, which carry a target.
        Assert.Equal("/courses", board.Find("a.portal-btn:not([target])").GetAttribute("href"));
    }

    /// <summary>
    /// Types the old, new and confirmation passwords into the three password inputs in document
    /// order, then submits the form.
    /// </summary>
    private static void Fill(IRenderedComponent<ChangePassword> form, string old, string @new, string confirm)
    {
        string[] values = [old, @new, confirm];
        for (var i = 0; i < 3; i++)
        {
            // A for-loop variable is shared by every iteration, so this copy makes each lambda
            // capture its own index instead of a later value of i.
            var index = i;
            Canned.Raise(form, () => form.FindAll("input[type=password]")[index].ChangeAsync(values[index]));
        }
        // Not waited for: on success the handler goes on for two seconds before signing out.
        form.InvokeAsync(() => form.Find("form").Submit()).GetAwaiter().GetResult();
    }

    [Fact]
    public void ChangePasswordChangesItShowsTheAnswerAndSignsOut()
    {
        // A separate user is used because this test really changes the stored password, and other
        // tests expect alex.student to keep Student#2024.
        using var context = PortalContext.Create(_stub, "sam.newcomer");
        var form = context.Render<ChangePassword>();

        Fill(form, "Newcomer#2024", "Fresh#Start2025", "Fresh#Start2025");

        form.WaitForAssertion(() => Assert.Equal("Your password has been changed.", form.Find("span.text-success").TextContent));
        // CheckPassword gives non-null only for a matching name and password, so this pair of
        // checks proves the new password works and the old one does not.
        Assert.NotNull(_stub.Users.CheckPassword("sam.newcomer", "Fresh#Start2025"));
        Assert.Null(_stub.Users.CheckPassword("sam.newcomer", "Newcomer#2024"));
        var navigation = context.Services.GetRequiredService<NavigationManager>();
        // The five-second limit covers the two-second pause before the component signs out.
        form.WaitForAssertion(() => Assert.EndsWith("/authentication/logout", navigation.Uri), TimeSpan.FromSeconds(5));
    }

    [Theory]
    [InlineData("Student#2024", "Other#Pass2025", "Other#Pass2026", "New Password fields should be the same")]
    [InlineData("Wrong#Old", "Other#Pass2025", "Other#Pass2025", "The old password is incorrect.")]
    public void ChangePasswordRefusesAMismatch(string old, string @new, string confirm, string message)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var form = context.Render<ChangePassword>();

        Fill(form, old, @new, confirm);

        form.WaitForAssertion(() => Assert.Equal(message, form.Find("span.text-danger").TextContent));
        // Both refusals, a mismatch and a wrong old password, must leave the stored password as it
        // was.
        Assert.NotNull(_stub.Users.CheckPassword("alex.student", "Student#2024"));
        Assert.DoesNotContain("/authentication/logout", context.Services.GetRequiredService<NavigationManager>().Uri);

        var fresh = context.Render<ChangePassword>();
        // A new instance must start with empty fields; a missing value attribute counts as empty
        // through ?? "".
        Assert.All(fresh.FindAll("input[type=password]"), input => Assert.Equal("", input.GetAttribute("value") ?? ""));
    }
}
