/*
 * Drives the student profile page and its general-information, experience, certification and skill
 * sections through bUnit against the shared StubFixture. Each test checks both the rendered markup
 * and what the fixture's user and profile stores hold afterwards. Context signs a context in as a
 * seeded user and cascades that user's record. Press waits for an element, then clicks it on the
 * renderer's dispatcher. Profile reads a user's stored profile from the ProfileStore by id. The
 * fixture is shared by every test in the class, so data one test writes stays visible to later
 * tests; checks therefore pick entries by the names the test itself entered.
 */
using System.Net.Http.Json;
using System.Text;
using Bunit;
using BrisaRix.Portal.Client.Components.Profile;
using BrisaRix.Portal.Client.Pages.Student;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.ExperienceController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Stubs.Api;
using BrisaRix.Portal.Tests.Support;
using AngleSharp.Dom;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Tests;

/// <summary>
/// The student profile (/student-profile) and its sections against the in-process stand-in.
/// </summary>
public class ProfileTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// Upper bound for every WaitForAssertion in this class; it is internal, so other test classes
    /// can reuse it.
    /// </summary>
    internal static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private readonly StubFixture _stub;

    public ProfileTests(StubFixture stub) => _stub = stub;

    /// <summary>
    /// A context signed in as the seeded user, with the user cascaded as the layouts do.
    /// </summary>
    internal static BunitContext Context(StubFixture stub, string username, params string[] roles)
    {
        // The context is built for the given user and roles; the matching user record is then
        // fetched.
        var context = PortalContext.Create(stub, username, roles);
        // The lookup is async, but Context is synchronous, so it blocks until the user record is
        // fetched.
        var user = PortalContext.CurrentUserAsync(stub, username).GetAwaiter().GetResult();
        // Adding to RenderTree wraps every component rendered later in a CascadingValue, so any
        // component taking a cascading ResponseOfGetUser receives this user.
        context.RenderTree.Add<CascadingValue<ResponseOfGetUser>>(p => p.Add(c => c.Value, user));
        return context;
    }

    /// <summary>
    /// Waits for the element, then clicks it on the renderer's dispatcher and waits for its handler,
    /// so no render slips in between and the handler's requests are done when this returns.
    /// </summary>
    internal static void Press<T>(IRenderedComponent<T> cut, string selector, Func<IElement, bool>? match = null) where T : IComponent
    {
        // With no predicate, every element matches, so the first element for the selector is
        // pressed.
        match ??= _ => true;
        // Retries until at least one element both fits the selector and passes match, so an
        // element that appears only after an async load is still found; it fails after Wait.
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(selector), e => match(e)), Wait);
        // The elements are queried again inside InvokeAsync so the click hits the current DOM
        // rather than the list seen during the wait. Blocking on the result lets ClickAsync's
        // awaited handler finish before Press returns.
        cut.InvokeAsync(() => cut.FindAll(selector).First(match).ClickAsync(new MouseEventArgs())).GetAwaiter().GetResult();
    }

    /// <summary>
    /// The null-forgiving operator means an unknown username fails with a NullReferenceException
    /// instead of returning a value.
    /// </summary>
    private int UserId(string username) => _stub.Users.FindByUsername(username)!.Id;

    /// <summary>
    /// Callers copy collections with ToList inside read, so the value handed back holds its own
    /// items.
    /// </summary>
    private T Profile<T>(string username, Func<ProfileStore.UserProfile, T> read) =>
        _stub.App.Services.GetRequiredService<ProfileStore>().Use(UserId(username), read);

    [Fact]
    public void ProfileShowsTheStoredProfileAndExportsItAsPdf()
    {
        using var context = Context(_stub, "alex.student");
        context.ComponentFactories.AddStub<SubscriptionInformation>(); // reads the payment area's endpoint

        var cut = context.Render<Profile>();

        // The profile loads asynchronously, so every assertion is retried together until all of
        // them pass or Wait expires.
        cut.WaitForAssertion(() =>
        {
            Assert.Contains("Alex Rivera", cut.Markup);
            Assert.Equal(["2/2", "3/10"], cut.FindAll(".card-title").Select(c => c.TextContent)); // rank 2 of 2 learners with points; badges awarded of all
            Assert.Contains("IT Support Technician", cut.Markup);
            Assert.Contains("Digital Literacy Volunteer", cut.Markup);
            Assert.Contains("CompTIA A+", cut.Markup);
            Assert.Contains("NETWORK TROUBLESHOOTING", cut.Markup);
            Assert.Contains("COMMUNICATION", cut.Markup);
        }, Wait);
        // Press returns only after the click handler completes, which builds the PDF and calls
        // into JS.
        Press(cut, "button", b => b.TextContent == "Share your Resume");

        // VerifyInvoke throws until a matching JS call has been recorded, so wrapping it in
        // WaitForAssertion polls for the call.
        cut.WaitForAssertion(() => context.JSInterop.VerifyInvoke("openPdfInNewTab"), Wait);
        var invocation = context.JSInterop.VerifyInvoke("openPdfInNewTab");
        // The first JS argument is the PDF's bytes. Latin1 maps each byte to exactly one char, so
        // the PDF's text can be matched as a string.
        var pdf = Encoding.Latin1.GetString((byte[])invocation.Arguments[0]!);
        Assert.StartsWith("%PDF-", pdf);
        // PDF literal strings are enclosed in parentheses, which is why the expected texts are
        // parenthesised.
        Assert.Contains("(Alex Rivera)", pdf);
        Assert.Contains("(CompTIA A+ - No. COMP-A-448812)", pdf);
    }

    [Fact]
    public void GeneralInformationRefusesForeignLinksAndSavesValidOnes()
    {
        using var context = Context(_stub, "morgan.admin");
        var cut = context.Render<GeneralInformation>();

        // Opens the social-links form; every input and submit below goes through Canned.Raise.
        Press(cut, "button", b => b.TextContent == "Add now");
        Canned.Raise(cut, () => cut.Find("input[placeholder='https://twitter.com/username']").InputAsync("https://x.example/morgan"));
        Canned.Raise(cut, () => cut.Find("form").SubmitAsync());
        Assert.Contains("Please provide an URL from https://twitter.com/", cut.Markup);
        Assert.Null(_stub.Users.FindByUsername("morgan.admin")!.Twitter);

        Canned.Raise(cut, () => cut.Find("input[placeholder='https://twitter.com/username']").InputAsync("https://twitter.com/morgan"));
        Canned.Raise(cut, () => cut.Find("input[placeholder='https://github.com/username']").InputAsync("https://github.com/mpatel"));
        Canned.Raise(cut, () => cut.Find("form").SubmitAsync());

        // Saving is async, so the test waits for GitHub to change before reading the other fields.
        // FirstNames still being "Morgan" shows the save keeps fields the form did not edit.
        cut.WaitForAssertion(() => Assert.Equal("https://github.com/mpatel", _stub.Users.FindByUsername("morgan.admin")!.GitHub), Wait);
        Assert.Equal("https://twitter.com/morgan", _stub.Users.FindByUsername("morgan.admin")!.Twitter);
        Assert.Equal("Morgan", _stub.Users.FindByUsername("morgan.admin")!.FirstNames);
    }

    /// <summary>
    /// Fills every experience field. Company and description are fixed values, and the select
    /// receives the enum's name. The month inputs take "yyyy-MM" values; the second month input
    /// (the end) is set only when end is non-null, otherwise it is left empty.
    /// </summary>
    private static void FillExperience(IRenderedComponent<ExperienceSection> cut, string job, string phone, ExperienceTypes type, string start, string? end)
    {
        Canned.Raise(cut, () => cut.Find("input[placeholder='Junior Software Developer']").InputAsync(job));
        Canned.Raise(cut, () => cut.Find("input[placeholder='(999) 999-9999']").InputAsync(phone));
        Canned.Raise(cut, () => cut.Find("input[placeholder='IBM']").InputAsync("Contoso"));
        Canned.Raise(cut, () => cut.Find("select").ChangeAsync(type.ToString()));
        Canned.Raise(cut, () => cut.FindAll("input[type=month]")[0].ChangeAsync(start));
        if (end != null) Canned.Raise(cut, () => cut.FindAll("input[type=month]")[1].ChangeAsync(end));
        Canned.Raise(cut, () => cut.Find("textarea").ChangeAsync("Kept the lights on."));
    }

    /// <summary>
    /// Matches either button label the section uses for opening the form.
    /// </summary>
    private static void OpenExperienceForm(IRenderedComponent<ExperienceSection> cut) =>
        Press(cut, "button", b => b.TextContent.Contains("Add now") || b.TextContent.Contains("Add Work Experience"));

    /// <summary>
    /// Volunteer and Other are both listed under "Other Experiences"; only Technical has a heading
    /// of its own.
    /// </summary>
    [Theory]
    [InlineData(ExperienceTypes.Technical, "Technical Experiences")]
    [InlineData(ExperienceTypes.Other, "Other Experiences")]
    [InlineData(ExperienceTypes.Volunteer, "Other Experiences")]
    public void ExperienceOfEachKindIsAddedAndListed(ExperienceTypes type, string heading)
    {
        using var context = Context(_stub, "sam.newcomer");
        var cut = context.Render<ExperienceSection>();
        // A render count above 1 means the section rendered again after the first render, which is
        // taken as its data having loaded.
        cut.WaitForAssertion(() => Assert.True(cut.RenderCount > 1), Wait); // loaded

        OpenExperienceForm(cut);
        FillExperience(cut, $"{type} role", "+1 (555) 010-2000", type, "2021-04", "2022-08");
        Canned.Raise(cut, () => cut.Find("form").SubmitAsync());

        cut.WaitForAssertion(() =>
        {
            // Cutting the markup at the heading means the entry must appear after its own heading.
            // Inputs "2021-04" and "2022-08" are expected to show as "Apr, 2021 - Aug, 2022".
            var listed = cut.Markup[cut.Markup.IndexOf(heading, StringComparison.Ordinal)..];
            Assert.Contains($"{type} role", listed);
            Assert.Contains("Apr, 2021 - Aug, 2022", listed);
        }, Wait);
        // sam.newcomer gains one entry per theory case, so Single selects the entry by this case's
        // career name.
        Assert.Equal(type, Profile("sam.newcomer", p => p.Experience.Single(e => e.Career == $"{type} role").ExperienceType));
    }

    /// <summary>
    /// Each case breaks exactly one rule: empty fields, letters in the phone, an end (2021-04)
    /// before the start (2022-08), or a start in the future (2099-01).
    /// </summary>
    [Theory]
    [InlineData("", "", "2021-04", null, "This field can't be empty")]
    [InlineData("Analyst", "555-CALL-NOW", "2021-04", null, "Characters besides numbers, plus sign (+), parentheses and dashes are not allowed.")]
    [InlineData("Analyst", "+1 555 0100", "2022-08", "2021-04", "The finish schedule must be greater than the starting date scheduled")]
    [InlineData("Analyst", "+1 555 0100", "2099-01", null, "Date must be lower than current date")]
    public void InvalidExperienceIsRefusedWithItsMessage(string job, string phone, string start, string? end, string message)
    {
        using var context = Context(_stub, "riley.recruiter", "Company");
        var cut = context.Render<ExperienceSection>();
        cut.WaitForAssertion(() => Assert.True(cut.RenderCount > 1), Wait); // loaded

        OpenExperienceForm(cut);
        FillExperience(cut, job, phone, ExperienceTypes.Technical, start, end);
        Canned.Raise(cut, () => cut.Find("form").SubmitAsync());

        // No wait is needed because validation messages render as part of the submit itself. An
        // empty stored list shows that no refused case saved anything.
        Assert.Contains(message, cut.Markup);
        Assert.Empty(Profile("riley.recruiter", p => p.Experience.ToList()));
    }

    [Fact]
    public async Task ExperienceIsEditedAndDeleted()
    {
        // Seeds one experience through the API as morgan.admin before rendering, so the section
        // lists it on load. EnsureSuccessStatusCode throws if the seed fails.
        var client = _stub.ClientFor("morgan.admin");
        (await client.PostAsJsonAsync("api/experience", new RequestOfSaveOrUpdateUserExperience
        {
            Career = "Help desk", Place = "Fabrikam", Description = "Tickets.", CompanyPhoneNumber = "+1 555 0199",
            ExperienceTypeId = (int)ExperienceTypes.Technical, StartDate = new DateTime(2020, 1, 1),
        })).EnsureSuccessStatusCode();
        using var context = Context(_stub, "morgan.admin");
        var cut = context.Render<ExperienceSection>();
        cut.WaitForAssertion(() => Assert.Contains("Help desk", cut.Markup), Wait);

        Press(cut, "button", b => b.TextContent.Contains("Edit"));
        // Edit fills the form from the chosen entry; the test waits until the job field holds the
        // old career.
        cut.WaitForAssertion(() => Assert.Equal("Help desk", cut.Find("input[placeholder='Junior Software Developer']").GetAttribute("value")), Wait);
        Canned.Raise(cut, () => cut.Find("input[placeholder='Junior Software Developer']").InputAsync("Service desk lead"));
        Canned.Raise(cut, () => cut.Find("form").SubmitAsync());
        // Exactly one bold career title shows that the edit replaced the entry rather than adding
        // a second one.
        cut.WaitForAssertion(() => Assert.Equal(["Service desk lead"], cut.FindAll("p > b").Select(b => b.TextContent)), Wait);

        Press(cut, "button", b => b.TextContent.Contains("Delete"));
        // Delete asks for confirmation; "Yes" confirms, and the section then shows its empty
        // message.
        Press(cut, "button", b => b.TextContent.Contains("Yes"));
        cut.WaitForAssertion(() => Assert.Contains("You haven't added any work experience yet.", cut.Markup), Wait);
        Assert.Empty(Profile("morgan.admin", p => p.Experience.ToList()));
    }

    private static void Pick<T>(IRenderedComponent<T> cut, string item) where T : IComponent
    {
        // Opens the dropdown, then presses the item whose trimmed text equals item exactly.
        Press(cut, ".rz-dropdown");
        Press(cut, ".rz-dropdown-item", li => li.TextContent.Trim() == item);
    }

    [Fact]
    public void CertificationIsChosenFromTheCollectionAndRemoved()
    {
        using var context = Context(_stub, "morgan.admin");
        var cut = context.Render<CertificationSection>();
        // morgan.admin must start with no certifications for the removal check at the end.
        cut.WaitForAssertion(() => Assert.Contains("You haven't added any Certification just yet.", cut.Markup), Wait);

        Press(cut, "button", b => b.TextContent.Contains("Add Certification"));
        Pick(cut, "CompTIA Security+");
        Canned.Raise(cut, () => cut.Find("form").SubmitAsync());
        // Choosing a certification without a number is refused with the empty-field message, and
        // the number field stays available.
        Assert.Contains("This field can't be empty", cut.Markup);
        Canned.Raise(cut, () => cut.Find("input[placeholder='Certification Number']").InputAsync("SEC-2231"));
        Canned.Raise(cut, () => cut.Find("form").SubmitAsync());
        cut.WaitForAssertion(() => Assert.Contains("Certification Number: SEC-2231", cut.Markup), Wait);

        Press(cut, "button", b => b.TextContent.Contains("Edit"));
        // In edit mode, the icon button removes the listed certification; the removal is stored
        // only when Save is pressed.
        Press(cut, ".icon-button");
        Press(cut, "button", b => b.TextContent == "Save");
        cut.WaitForAssertion(() => Assert.Contains("You haven't added any Certification just yet.", cut.Markup), Wait);
        Assert.Empty(Profile("morgan.admin", p => p.Certifications.ToList()));
    }

    /// <summary>The skills listed (not the pending ones of the form, which carry a remove button).</summary>
    private static string[] Listed(IRenderedComponent<SkillSection> cut) =>
        [.. cut.FindAll(".badge").Where(b => b.QuerySelector("button") == null).Select(b => b.TextContent.Trim())];

    /// <summary>
    /// Each case uses one skill-type value and two skills offered for that type.
    /// </summary>
    [Theory]
    [InlineData(1, "SPLUNK", "CRYPTOGRAPHY")]
    [InlineData(2, "RESEARCH", "CREATIVITY")]
    public void SkillsAreAddedAndRemoved(int skillType, string kept, string removed)
    {
        using var context = Context(_stub, "morgan.admin");
        var cut = context.Render<SkillSection>(p => p.Add(s => s.SkillType, skillType).Add(s => s.SkillTypeName, "Any"));
        // Dropdown items appearing means the offered skills have loaded.
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".rz-dropdown-item")), Wait);

        Press(cut, "button", b => b.TextContent == "Add now");
        Pick(cut, kept);
        Pick(cut, removed);
        Pick(cut, kept); // picked twice, pending once
        Press(cut, "button", b => b.TextContent == "Save");
        // Skills are listed in the order first picked, and the repeated pick did not add a second
        // badge.
        cut.WaitForAssertion(() => Assert.Equal([kept, removed], Listed(cut)), Wait);

        Press(cut, "button", b => b.TextContent.Contains("Edit"));
        // Presses the remove button inside the pending badge whose text contains the skill to
        // drop.
        Press(cut, ".badge button", b => b.ParentElement!.TextContent.Contains(removed));
        Press(cut, "button", b => b.TextContent == "Save");

        cut.WaitForAssertion(() => Assert.Equal([kept], Listed(cut)), Wait);
        // ProfileStore.SkillName turns each stored skill into the name shown on its badge.
        var held = Profile("morgan.admin", p => p.Skills.ToList()).Select(ProfileStore.SkillName).ToList();
        Assert.Contains(kept, held);
        Assert.DoesNotContain(removed, held);
    }
}
