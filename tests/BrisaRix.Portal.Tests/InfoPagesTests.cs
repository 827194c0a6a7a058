/*
 * Covers pages that mostly show information or links. The router test maps each path to its page
 * type without rendering the page. The AITools tests switch on the user's roles between direct
 * job-search links, an upgrade path and an AI engine sign-up recorded by the stub server. News
 * picks articles by the current culture, and three information pages link to configured URLs. The
 * tactic tree page is checked both through clicks and through its data, and Messages builds its
 * chat frame address from configuration, culture and the cascading user.
 */
using System.Globalization;
using Bunit;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Components.MitreAttack;
using BrisaRix.Portal.Client.Components.News;
using BrisaRix.Portal.Client.Components.Pricing;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Pages.Student;
using BrisaRix.Portal.Client.Pages.Student.AITools;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Stubs.Api;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace BrisaRix.Portal.Tests;

public class InfoPagesTests : IClassFixture<StubFixture>
{
    private readonly StubFixture _stub;

    public InfoPagesTests(StubFixture stub) => _stub = stub;

    [Theory]
    [InlineData("/jobs", "JobListing")]
    [InlineData("/jobs/details/101", "JobDetails")]
    [InlineData("/ai-job-search", "AITools")]
    [InlineData("/news", "News")]
    [InlineData("/community", "Community")]
    [InlineData("/ctf", "Ctf")]
    [InlineData("/juice-shop", "JuiceShop")]
    [InlineData("/mitre-attack", "MitreAttack")]
    [InlineData("/messages", "Messages")]
    public void TheRouterFindsEachPage(string path, string page)
    {
        // No user is needed because the router only resolves routes. Found writes the matched
        // page's type name and NotFound writes "not found", so the markup is exactly one name,
        // e.g. "/jobs/details/101" gives "JobDetails".
        using var context = PortalContext.Create(_stub, null);
        context.Services.GetRequiredService<NavigationManager>().NavigateTo(path);

        var cut = context.Render<Router>(p => p
            .Add(x => x.AppAssembly, typeof(App).Assembly)
            .Add(x => x.Found, route => b => b.AddContent(0, route.PageType.Name))
            .Add(x => x.NotFound, b => b.AddContent(0, "not found")));

        Assert.Equal(page, cut.Markup);
    }

    [Fact]
    public void AIToolsGivesAProUserTheAIJobSearchLinks()
    {
        using var context = AIToolsContext("alex.student", "Pro");
        var settings = context.Services.GetRequiredService<IConfigurationSettingsProvider>();

        var cut = context.Render<AITools>();

        // The selector skips the secondary button, and both primary links must carry the
        // configured AIJobSearch URL. Finding no button element shows that no upgrade offer was
        // rendered.
        var links = cut.FindAll("a.cta-button:not(.second-button)");
        Assert.Equal([settings.AIJobSearch, settings.AIJobSearch], links.Select(a => a.GetAttribute("href")));
        Assert.Empty(cut.FindAll("button.cta-button"));
        // A Pro user reaches the links without signing up, so the sign-up list must hold nothing
        // for this user's subject.
        var sub = _stub.Users.FindByUsername("alex.student")!.Sub;
        Assert.DoesNotContain(_stub.App.Services.GetRequiredService<AiEngineSignUps>().All(), signUp => signUp.Sub == sub);
    }

    [Fact]
    public void AIToolsOffersTheUpgradeToAFreeUser()
    {
        using var context = AIToolsContext("alex.student");
        // PricingCards is replaced with a bare div, so the test only observes whether the plans
        // are shown; they start hidden.
        context.ComponentFactories.AddStub<PricingCards>("<div id='plans'></div>");
        var cut = context.Render<AITools>();
        Assert.Empty(cut.FindAll("#plans"));

        // With no roles the user is free, so the single button leads to the upgrade tab of the
        // home page.
        cut.Find("button.cta-button").Click();
        Assert.EndsWith("/home?tab=upgrade", context.Services.GetRequiredService<NavigationManager>().Uri);

        // After that click the page renders a second button, and pressing it must show exactly one
        // plans block.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("button.cta-button").Count), Canned.Wait);
        cut.FindAll("button.cta-button")[1].Click();
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("#plans")), Canned.Wait);
    }

    [Fact]
    public void AIToolsSignsAPremiumStudentUpWithTheAIEngine()
    {
        // Roles are set in the stub server's user store as well as in the client context, so both
        // sides see the premium role. xUnit shares one fixture instance across every test of this
        // class.
        _stub.Users.SetRoles("sam.newcomer", "StudentWithPremium");
        var sub = _stub.Users.FindByUsername("sam.newcomer")!.Sub;
        using var context = AIToolsContext("sam.newcomer", "StudentWithPremium");

        var cut = context.Render<AITools>();

        // Assert.Single needs exactly one sign-up in the shared list, so no other test of this
        // class may sign a user up.
        cut.WaitForAssertion(() => Assert.Equal(sub, Assert.Single(_stub.App.Services.GetRequiredService<AiEngineSignUps>().All()).Sub), Canned.Wait);
    }

    [Theory]
    [InlineData("en-US", "Critical flaw in popular VPN appliances exploited in the wild", 4)]
    [InlineData("es-ES", "Explotan una falla crítica en dispositivos VPN populares", 3)]
    public void NewsListsTheArticlesOfTheCurrentCultureToSignedOutVisitors(string culture, string first, int count)
    {
        // CurrentCulture is changed for this thread and restored in the finally block, so later
        // tests on the thread keep their culture.
        var previous = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            using var context = PortalContext.Create(_stub, null);
            // A signed-out visitor's injected client carries no token; News must use the anonymous one.
            context.Services.AddSingleton(new HttpClient { BaseAddress = new Uri("http://127.0.0.1:9/") });

            var cut = context.Render<News>();

            // The article count depends on culture: four English articles against three Spanish
            // ones.
            cut.WaitForAssertion(() => Assert.Equal(count, cut.FindComponents<NewsCard>().Count), Canned.Wait);
            var card = cut.FindComponents<NewsCard>()[0];
            Assert.Equal(first, card.Find("p.fw-bold").TextContent);
            Assert.Equal("_blank", card.Find("a").GetAttribute("target"));
            // The link path starts with the culture's two-letter language, e.g. "es-ES"[..2] gives
            // "es".
            Assert.StartsWith("https://news.example/" + culture[..2] + "/", card.Find("a").GetAttribute("href"));
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
    }

    [Theory]
    [InlineData(typeof(Community), "a.community-btn", "ExternalLinks:DiscordInvitation")]
    [InlineData(typeof(BrisaRix.Portal.Client.Pages.Student.Ctf), "a.galrizo-btn-red", "ExternalLinks:Ctf")]
    [InlineData(typeof(JuiceShop), "a.galrizo-btn-red", "ExternalLinks:JuiceShop")]
    public void InformationPagesLinkToTheConfiguredSite(Type page, string selector, string setting)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var expected = context.Services.GetRequiredService<Microsoft.Extensions.Configuration.IConfiguration>()[setting];

        // The page type is only known at run time, so the component is opened through a render
        // fragment rather than the generic Render<T>.
        var cut = context.Render(b => { b.OpenComponent(0, page); b.CloseComponent(); });

        Assert.Equal(expected, cut.Find(selector).GetAttribute("href"));
        Assert.Equal("_blank", cut.Find(selector).GetAttribute("target"));
    }

    [Fact]
    public void MitreAttackOpensATacticAndATechniqueAndShowsWhatWasPicked()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var cut = context.Render<MitreAttack>();
        // Fourteen list items are the collapsed tactics, and the description prompt shows until
        // one is chosen.
        cut.WaitForAssertion(() => Assert.Equal(14, cut.FindAll("li").Count), Canned.Wait);
        Assert.Equal("Select a topic", cut.Find(".descriptive-text p").TextContent);

        // The third tactic opens, and its label counts five techniques. Techniques with children
        // carry their own count, e.g. Phishing (3), whose three sub-techniques are checked below.
        cut.FindAll("li > a")[2].Click();
        Assert.Equal("Initial Access (5)", cut.Find("span.text-white").TextContent.Trim());
        Assert.Equal("The adversary is trying to get into your network.", cut.Find(".descriptive-text p").TextContent);
        Assert.Equal("https://attack.mitre.org/tactics/TA0001/", cut.Find(".descriptive-text a").GetAttribute("href"));
        var techniques = cut.FindAll(".dropdown-menu-opened > ul > li > a").Select(a => a.TextContent.Trim()).ToList();
        Assert.Equal(["Drive-by Compromise", "Exploit Public-Facing Application", "External Remote Services", "Phishing (3)", "Valid Accounts (3)"], techniques);

        // The fourth technique opens its nested menu. Choosing its second sub-technique moves the
        // reference link to that sub-technique's page.
        cut.FindAll(".dropdown-menu-opened > ul > li > a")[3].Click();
        Assert.Equal("https://attack.mitre.org/techniques/T1566/", cut.Find(".descriptive-text a").GetAttribute("href"));
        var subTechniques = cut.FindAll(".dropdown-menu-opened .dropdown-menu-opened li > a");
        Assert.Equal(3, subTechniques.Count);
        subTechniques[1].Click();
        Assert.Equal("https://attack.mitre.org/techniques/T1566/002/", cut.Find(".descriptive-text a").GetAttribute("href"));

        // A second click on the open technique closes it again.
        cut.FindAll(".dropdown-menu-opened > ul > li > a")[3].Click();
        Assert.Empty(cut.FindAll(".dropdown-menu-opened .dropdown-menu-opened"));
    }

    [Fact]
    public void MitreTreeHoldsTheFourteenTacticsInMatrixOrderWithTheirTechniques()
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        // GetTactics returns the data tree directly, so the layout is checked without clicking: a
        // nameless root, its tactics in matrix order, then techniques and leaf sub-techniques.
        var tree = context.Render<MitreAttack>().Instance.GetTactics();

        Assert.Equal(string.Empty, tree.Name);
        Assert.Equal(
            ["Reconnaissance", "Resource Development", "Initial Access", "Execution", "Persistence", "Privilege Escalation",
             "Defense Evasion", "Credential Access", "Discovery", "Lateral Movement", "Collection", "Command and Control",
             "Exfiltration", "Impact"],
            tree.Nodes.Select(tactic => tactic.Name));
        Assert.All(tree.Nodes, tactic =>
        {
            Assert.InRange(tactic.Nodes.Count, 4, 6);
            Assert.Matches(@"^https://attack\.mitre\.org/tactics/TA\d{4}/$", tactic.ReferenceLink);
            Assert.All(tactic.Nodes, technique =>
            {
                Assert.Matches(@"^https://attack\.mitre\.org/techniques/T\d{4}/$", technique.ReferenceLink);
                Assert.All(technique.Nodes, sub =>
                {
                    // The technique's link, with its dots escaped for the regex, must prefix each
                    // sub-technique link followed by three digits, e.g. .../T1566/ then 002/.
                    Assert.Matches("^" + technique.ReferenceLink.Replace(".", @"\.") + @"\d{3}/$", sub.ReferenceLink);
                    Assert.NotEmpty(sub.Info);
                    Assert.Empty(sub.Nodes);
                });
            });
        });
    }

    [Theory]
    [InlineData(true, "http://localhost:5100/external/discord-widget?id=1&username=Alex Rivera&lang=en_US")]
    [InlineData(false, null)]
    public void MessagesShowTheDiscordFrameWithTheUsersName(bool autoSetName, string? expectedSource)
    {
        var previous = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            using var context = PortalContext.Create(_stub, "alex.student");
            // Settings are rebuilt from the portal configuration with the frame URL and the name
            // switch overridden. The boolean is written as its text form, "True" or "False".
            context.Services.AddSingleton<IConfigurationSettingsProvider>(new ConfigurationSettingsProvider(
                PortalContext.PortalConfiguration(_stub.BaseUrl, new Dictionary<string, string?>
                {
                    ["DiscordIframeUrl:DiscordIframe"] = "http://localhost:5100/external/discord-widget?id=1",
                    ["DiscordIframeUrl:AutoSetDiscordGuestName"] = autoSetName.ToString(),
                })));
            var user = new ResponseOfGetUser { FirstNames = "Alex", LastNames = "Rivera" };

            var cut = context.Render<CascadingValue<ResponseOfGetUser>>(p => p
                .Add(x => x.Value, user)
                .AddChildContent<Messages>());

            // When names are switched on, the source appends the user's first and last names and
            // the culture as en_US. When off, no iframe source is found at all.
            Assert.Equal(expectedSource, cut.FindAll(".discord-embed iframe").SingleOrDefault()?.GetAttribute("src"));
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
    }

    /// <summary>
    /// Builds a context for the given user and roles and injects the Canned client. Routes in
    /// Canned's table get its fixed answers, and all others reach the stub server with the user's
    /// authorization header.
    /// </summary>
    private BunitContext AIToolsContext(string username, params string[] roles)
    {
        var context = PortalContext.Create(_stub, username, roles);
        context.Services.AddSingleton(Canned.Client(_stub, username));
        return context;
    }
}
