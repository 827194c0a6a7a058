/*
 * Drives the portal's administration pages with bUnit against the stub server, then checks each
 * result through the stub's REST API or an anonymous render. IClassFixture gives every test of the
 * class one shared StubFixture instance. AdminContext signs in as morgan.admin and passes
 * "Configurator" to PortalContext.Create; the refusal test uses alex.student with no role
 * argument. CourseAsync reads a course back as the admin, OpenDialogAsync opens a course's edit
 * dialog by its visible name, and Png makes an upload of a chosen size.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client;
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Client.Pages.Administration.Banner;
using BrisaRix.Portal.Client.Pages.Administration.Course;
using BrisaRix.Portal.Shared.Responses.BannersController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Tests.Support;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace BrisaRix.Portal.Tests;

public class AdministrationTests : IClassFixture<StubFixture>
{
    private const string Admin = "morgan.admin";
    /// <summary>
    /// Timeout for every WaitForAssertion here; bUnit re-runs the assertion after each render until
    /// it passes or this time elapses, which covers the stub's HTTP round trips.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly StubFixture _stub;

    public AdministrationTests(StubFixture stub) => _stub = stub;

    private BunitContext AdminContext() => PortalContext.Create(_stub, Admin, "Configurator");

    private async Task<ResponseOfGetPortalExternalCourses.Course> CourseAsync(string edxCourseId) =>
        (await _stub.ClientFor(Admin).GetFromJsonAsync<ResponseOfGetPortalExternalCourses.Course>(
            PortalCoursesControllerRoutes.GetPortalCourseById(edxCourseId)))!;

    /// <summary>
    /// Waits for a course link whose text contains the name, then clicks the first such link;
    /// Contains matches substrings, so a name inside a longer course name picks whichever row comes
    /// first.
    /// </summary>
    private static async Task OpenDialogAsync(IRenderedComponent<CourseSettings> cut, string courseName)
    {
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(".courses .row a"), a => a.TextContent.Contains(courseName)), Wait);
        await cut.FindAll(".courses .row a").First(a => a.TextContent.Contains(courseName)).ClickAsync(new());
    }

    /// <summary>
    /// All-zero bytes named banner.png; only the length varies between the tests.
    /// </summary>
    private static InputFileContent Png(int size) => InputFileContent.CreateFromBinary(new byte[size], "banner.png");

    /// <summary>
    /// Expects two banners at the start, adds one linking to /news, edits the first entry to
    /// /pathways in a new tab, deletes the second entry and is left with two. The carousel then
    /// expects "/pathways|_blank" and "/news|": a missing target attribute gives null, which
    /// concatenates as an empty string. The API's second banner must hold the 1024 uploaded bytes.
    /// </summary>
    [Fact]
    public async Task BannerSettingsAddsEditsAndDeletesBannersThatTheCarouselShows()
    {
        using var context = AdminContext();
        var cut = context.Render<BannerSettings>();
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".uploaded-banners li").Count), Wait);

        cut.FindComponent<InputFile>().UploadFiles(Png(1024));
        cut.Find("#redirect-link").Input("/news");
        await cut.Find("button.save-btn").ClickAsync(new());
        Assert.Equal(3, cut.FindAll(".uploaded-banners li").Count);

        cut.FindAll(".uploaded-banners li")[0].Click();
        cut.Find("#redirect-link").Input("/pathways");
        cut.Find("#new-tab").Change(true);
        await cut.Find("button.save-btn").ClickAsync(new());
        cut.FindAll(".uploaded-banners li")[1].Click();
        await cut.Find("button.delete-btn").ClickAsync(new());
        Assert.Equal(2, cut.FindAll(".uploaded-banners li").Count);

        using var visitor = PortalContext.Create(_stub, null);
        var carousel = visitor.Render<BannerCarousel>(p => p.Add(c => c.SlideDurationInSeconds, 3));
        carousel.WaitForAssertion(() => Assert.Equal(2, carousel.FindAll(".img-container a").Count), Wait);
        Assert.Equal(["/pathways|_blank", "/news|"], carousel.FindAll(".img-container a").Select(a => a.GetAttribute("href") + "|" + a.GetAttribute("target")));
        Assert.Equal(1024, (await _stub.ClientFor(null).GetFromJsonAsync<ResponseOfGetBanners>(BannerControllerRoutes.GetAll()))!.Banners[1].Image.Length);
    }

    /// <summary>
    /// The limit is 500 KB counted as 500 × 1024 = 512000 bytes: exactly 512000 bytes shows the
    /// preview and the save button with no error, while 512001 bytes shows only the error text.
    /// </summary>
    [Theory]
    [InlineData(512000, false)]
    [InlineData(512001, true)]
    public void BannerImageOverTheLimitIsRefused(int size, bool refused)
    {
        using var context = AdminContext();
        var cut = context.Render<BannerSettings>();

        cut.FindComponent<InputFile>().UploadFiles(Png(size));

        cut.WaitForAssertion(() => Assert.Equal(!refused, cut.FindAll("img.banner-image").Count == 1), Wait);
        Assert.Equal(refused ? ["The file size exceeds the 500KB limit."] : [], cut.FindAll(".error-text").Select(p => p.TextContent));
        Assert.Equal(!refused, cut.FindAll("button.save-btn").Count == 1);
    }

    /// <summary>
    /// NavigateTo before rendering App sets the starting address; a user created without the
    /// Configurator role is expected to end on /home instead of the administration page.
    /// </summary>
    [Theory]
    [InlineData("/configuration/banner-settings")]
    [InlineData("/configuration/course-settings")]
    public void AdministrationRefusesAUserWithoutTheConfiguratorRole(string page)
    {
        using var context = PortalContext.Create(_stub, "alex.student");
        var navigation = context.Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo(page);

        context.Render<App>();

        Assert.EndsWith("/home", navigation.Uri);
    }

    /// <summary>
    /// Expects 12 course rows with Paid, Free, Free as the first three labels, then awaits the
    /// three sync buttons in turn. Afterwards brx-cloud201-es must belong only to Cloud Security
    /// while brx-cloud101 need just include it, and a fresh render shows the Spanish title first.
    /// </summary>
    [Fact]
    public async Task CourseSettingsSynchronisesCoursesPathwaysAndLinks()
    {
        using var context = AdminContext();
        var cut = context.Render<CourseSettings>();
        cut.WaitForAssertion(() => Assert.Equal(12, cut.FindAll(".courses .row a").Count), Wait);
        Assert.Equal(["Paid", "Free", "Free"], cut.FindAll(".courses .row label").Take(3).Select(l => l.TextContent.Trim()));

        foreach (var button in new[] { "Map Courses", "Map Pathways", "Link Pathways" })
            await cut.FindAll("button").Single(b => b.TextContent == button).ClickAsync(new());

        var pathways = await _stub.ClientFor(Admin).GetFromJsonAsync<ResponseOfGetPathways>(new PortalCoursesControllerRoutes().GetPathways());
        var cloud = pathways!.Pathways.Single(p => p.Name == "Cloud Security").Id;
        Assert.Equal([cloud], (await CourseAsync("brx-cloud201-es")).PathwayIds);
        Assert.Contains(cloud, (await CourseAsync("brx-cloud101")).PathwayIds);
        var reloaded = context.Render<CourseSettings>();
        reloaded.WaitForAssertion(() => Assert.Equal("Seguridad de Cargas en la Nube", reloaded.Find(".courses .row a p").TextContent), Wait);
    }

    /// <summary>
    /// Sets duration to 8, fills the first textarea and ticks the second checkbox, then expects the
    /// dialog closed and the API to return that duration and description with IsStartingCourse and
    /// IsPaid both true.
    /// </summary>
    [Fact]
    public async Task CourseSettingsDialogSavesTheCourseDetails()
    {
        using var context = AdminContext();
        var cut = context.Render<CourseSettings>();
        await OpenDialogAsync(cut, "OSINT Investigations");
        Assert.Equal("Edit OSINT Investigations", cut.Find(".modal.show h5").TextContent);

        cut.Find(".modal input[type=number]").Change("8");
        cut.FindAll(".modal textarea")[0].Change("Open sources, closed cases.");
        cut.FindAll(".modal input[type=checkbox]")[1].Change(true);
        await cut.Find(".modal button[type=submit]").ClickAsync(new());

        Assert.Empty(cut.FindAll(".modal.show"));
        var course = await CourseAsync("brx-osint101");
        Assert.Equal((8, "Open sources, closed cases.", true, true), (course.Duration, course.ShortDescription, course.IsStartingCourse, course.IsPaid));
    }

    [Theory]
    [InlineData("brx-net101-es", ".Learning-goals", "Add Learning Goal")]
    [InlineData("brx-pt201-es", ".Overviews", "Add Content Overview")]
    public async Task CourseSettingsDialogAddsEditsAndDeletesGoalsAndOverviews(string edxCourseId, string list, string add)
    {
        // Re-reads the course from the API on each call, so the checks below see what was saved;
        // goals compare as title/description, overviews by title only.
        var titles = async () =>
        {
            var course = await CourseAsync(edxCourseId);
            return list == ".Overviews" ? course.ContentOverviews.Select(o => o.Title).ToList() : course.LearningGoals.Select(g => g.Title + "/" + g.Description).ToList();
        };
        using var context = AdminContext();
        var cut = context.Render<CourseSettings>();
        // The course name comes from the API, so the dialog is found by whatever name the course
        // currently has.
        var name = (await CourseAsync(edxCourseId)).CourseName;
        await OpenDialogAsync(cut, name);
        Assert.Empty(cut.FindAll(list + " .section"));

        await cut.FindAll("button").Single(b => b.TextContent == add).ClickAsync(new());
        Assert.Single(cut.FindAll(list + " .section"));
        cut.Find(list + " .section button[title=Edit]").Click();
        cut.Find(list + " .section input[type=text]").Change("Recon basics");
        if (list == ".Learning-goals") cut.Find(list + " .section textarea").Change("Map the target first.");
        await cut.Find(list + " .section button[title=Save]").ClickAsync(new());
        Assert.Equal("Recon basics", cut.Find(list + " .section input[type=text]").GetAttribute("value"));
        Assert.Equal([list == ".Overviews" ? "Recon basics" : "Recon basics/Map the target first."], await titles());

        await cut.Find(list + " .section button[title=Delete]").ClickAsync(new());
        Assert.Empty(cut.FindAll(list + " .section"));
        Assert.Empty(await titles());
    }
}
