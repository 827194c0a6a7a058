/*
 * Tests the badge pages against the stub fixture's server. The search page loads all ten badges,
 * marks the ones the user holds and filters by typed text. The single-badge page shows the badge
 * name as the last breadcrumb.
 */
using Bunit;
using BrisaRix.Portal.Client.Pages.Student.Badges;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Tests;

/// <summary>The badge search (/badges) and a badge's page (/badges/{id}/{name}).</summary>
public class BadgesTests : IClassFixture<StubFixture>
{
    private readonly StubFixture _stub;

    public BadgesTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// Reads every badge name from the card bodies, held or not, in page order. The search test
    /// compares these arrays to its expected lists.
    /// </summary>
    private static string[] Names(IRenderedComponent<Badges> page) =>
        page.FindAll(".card-body p").Select(e => e.TextContent).ToArray();

    [Fact]
    public void BadgesShowsEveryBadgeAndWhichTheUserHolds()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var page = context.Render<Badges>();

        // The badges arrive after the page's own load, so this waits up to ten seconds instead of
        // bUnit's one-second default.
        page.WaitForAssertion(() => Assert.Equal(10, Names(page).Length), TimeSpan.FromSeconds(10));
        // Held badges are the names rendered with the main__text__color class, and the expected
        // three come out in page order.
        Assert.Equal(["Network Basics", "Linux Command Line", "Reconnaissance"],
            page.FindAll(".card-body p.main__text__color").Select(e => e.TextContent));
    }

    /// <summary>Under three characters shows every badge; from three on, a case-blind part of the name.</summary>
    [Theory]
    [InlineData("se", new[] { "Network Basics", "Linux Command Line", "Python for Security", "SIEM Analyst", "Incident Responder",
        "Web Application Hacking", "Reconnaissance", "Exploit Development", "Cloud Security", "Applied Cryptography" })]
    [InlineData("SECUR", new[] { "Python for Security", "Cloud Security" })]
    [InlineData("quantum", new string[0])]
    public async Task BadgeSearchNarrowsByName(string term, string[] expected)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var page = context.Render<Badges>();
        page.WaitForAssertion(() => Assert.Equal(10, Names(page).Length), TimeSpan.FromSeconds(10));

        await page.Find("input").InputAsync(new ChangeEventArgs { Value = term });

        Assert.Equal(expected, Names(page));
        // The empty-state text appears exactly when no name matches, as for "quantum", and never
        // alongside results.
        Assert.Equal(expected.Length == 0, page.Markup.Contains("No badges available"));
    }

    [Fact]
    public void BadgeInfoNamesTheBadgeInTheBreadcrumb()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var page = context.Render<BadgeInfo>(p => p.Add(x => x.BadgeId, "b-siem").Add(x => x.BadgeName, "SIEM Analyst"));

        Assert.Equal(["Learn", "Badges", "SIEM Analyst"], page.FindAll("#dashboard-header a").Select(e => e.TextContent));
    }
}
