using System.Net;
using System.Net.Http.Json;
using Bunit;
using BrisaRix.Portal.Client.Components.Chat;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Pages.Student;
using BrisaRix.Portal.Shared.Request.UserSupportController;
using BrisaRix.Portal.Stubs.Api;
using BrisaRix.Portal.Tests.Support;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using static BrisaRix.Portal.Tests.ProfileTests;

namespace BrisaRix.Portal.Tests;

/// <summary>
/// Feedback (/feedback), the Pro student's support booking and the chat between companies and Pro
/// students, against the in-process stand-in (its hub included).
/// </summary>
public class SupportChatTests : IClassFixture<StubFixture>
{
    /// <summary>
    /// One fixture serves every test in this class, so roles, bookings, reports and chat messages
    /// set by one test are still there for the next.
    /// </summary>
    private readonly StubFixture _stub;

    public SupportChatTests(StubFixture stub) => _stub = stub;

    private T Service<T>() where T : notnull => _stub.App.Services.GetRequiredService<T>();

    [Fact]
    public void FeedbackPageSendsTheReport()
    {
        using var context = Context(_stub, "sam.newcomer");
        var cut = context.Render<Feedback>();

        cut.Find("#issue-title").Change("Export label");
        cut.Find("#bug-location").Change("Profile page");
        cut.Find("textarea").Change("The resume export opens a new tab.");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Thank you! Your Feedback has been sent successfully.", cut.Markup), Wait);
        // Single fails if no report or more than one report carries this title.
        var report = Service<FeedbackReports>().All().Single(r => r.IssueTitle == "Export label");
        Assert.Equal("sam.newcomer@example.test", report.SenderMail);
        Assert.Equal("Profile page", report.FeedbackLocation);
        var again = context.Render<Feedback>(); // a later visit starts from an empty form
        Assert.Equal(["", ""], again.FindAll("input").Select(i => i.GetAttribute("value") ?? ""));
    }

    [Fact]
    public void EmptyFeedbackIsRefusedWithItsMessages()
    {
        using var context = Context(_stub, "morgan.admin");
        var cut = context.Render<Feedback>();

        // A whitespace-only title counts as empty, and location and details stay untouched, so all
        // three validation messages must appear.
        cut.Find("#issue-title").Change("   ");
        cut.Find("form").Submit();

        Assert.Contains("Please, provide an issue title", cut.Markup);
        Assert.Contains("Please, tell us where you found the issue", cut.Markup);
        Assert.Contains("Please, tell us a few details about the issue", cut.Markup);
        Assert.DoesNotContain("Thank you!", cut.Markup);
        // Checks that nothing from this sender reached the store after the refused submit.
        Assert.DoesNotContain(Service<FeedbackReports>().All(), r => r.SenderMail == "morgan.admin@example.test");
    }

    /// <summary>The next Monday after today: the seeded "Ana Torres" takes sessions 09:00–11:00 on Mondays.</summary>
    private static DateTime NextMonday => DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);

    private async Task<IRenderedComponent<StudentSupportDialog>> OpenSupportDialog(BunitContext context)
    {
        var cut = context.Render<StudentSupportDialog>();
        // Loads the user's support allowance on the renderer's dispatcher.
        await cut.InvokeAsync(() => cut.Instance.GetUserSupport());
        return cut;
    }

    [Fact]
    public async Task ProStudentBooksASupportSession()
    {
        _stub.Users.SetRoles("alex.student", "Pro");
        using var context = Context(_stub, "alex.student", "Pro");
        var cut = await OpenSupportDialog(context);
        cut.WaitForAssertion(() => Assert.Contains("You have 2 left", cut.Markup), Wait);

        // The date picker reads its input through this JS call; loose mode would otherwise return
        // a default value rather than the typed date.
        context.JSInterop.Setup<string>("Radzen.getInputValue", _ => true).SetResult(NextMonday.ToString("MM/dd/yyyy"));
        cut.Find("input#DatePickerDateOnlyType").Change(NextMonday.ToString("MM/dd/yyyy"));
        // Picks the 09:30 slot, which is why the booking below must start 9.5 hours after
        // NextMonday's midnight. On a Wednesday, (3 + 6) % 7 = 2, so NextMonday is 7 - 2 = 5 days
        // ahead; on a Monday it is 7 days ahead, never today.
        Press(cut, "div.rounded", d => d.TextContent.Trim() == "09:30:00");
        cut.Find("form").Submit();

        var bookings = Service<UserSupportArea.SupportBookings>().Bookings;
        cut.WaitForAssertion(() => Assert.Single(bookings, b => b.UserId == 1), Wait);
        var booking = bookings.Single(b => b.UserId == 1);
        Assert.Equal("staff-ana-torres", booking.StaffMemberId);
        Assert.Equal(NextMonday.AddHours(9.5), booking.StartDate);
    }

    [Fact]
    public async Task SupportSessionsRunOutAfterTheMonthlyAllowance()
    {
        _stub.Users.SetRoles("sam.newcomer", "Pro");
        using var context = Context(_stub, "sam.newcomer", "Pro");
        var client = _stub.ClientFor("sam.newcomer");
        // Books straight through the API with this user's token, without going through the dialog.
        Task<HttpResponseMessage> Book(double hour) => client.PostAsJsonAsync("api/user-support",
            new RequestOfUserSupportBooking { StaffMemberID = "staff-ana-torres", StartDate = NextMonday.AddHours(hour) });

        (await Book(10)).EnsureSuccessStatusCode();
        var cut = await OpenSupportDialog(context);
        // After one booking the dialog shows one session left.
        cut.WaitForAssertion(() => Assert.Contains("You have 1 left", cut.Markup), Wait);

        (await Book(10.5)).EnsureSuccessStatusCode();
        // A third booking in the same month is refused with 409 Conflict.
        Assert.Equal(HttpStatusCode.Conflict, (await Book(11)).StatusCode);
        // The dialog does not refresh by itself, so its allowance is loaded again.
        await cut.InvokeAsync(() => cut.Instance.GetUserSupport());
        cut.WaitForAssertion(() => Assert.Contains("You have no sessions left for this month", cut.Markup), Wait);
        Assert.Empty(cut.FindAll("form"));
    }

    private static IRenderedComponent<ChatList> OpenChatWith(BunitContext context, string partner)
    {
        // ChatList takes a Body fragment, so an empty one is passed.
        var cut = context.Render<ChatList>(p => p.Add(c => c.Body, (RenderFragment)(_ => { })));
        Press(cut, ".chat-list-dropdown");
        cut.WaitForAssertion(() => Assert.Contains(cut.FindAll(".chat-info"), c => c.TextContent.Contains(partner)), Wait);
        cut.FindAll(".chat-info").Single(c => c.TextContent.Contains(partner)).MouseDown();
        cut.WaitForAssertion(() => Assert.False(cut.Find("input.message-send").HasAttribute("disabled")), Wait); // hub connected
        return cut;
    }

    [Fact]
    public async Task CompanySendsAMessageThatReachesTheStudentLive()
    {
        _stub.Users.SetRoles("alex.student", "Pro");
        var received = new TaskCompletionSource<(string User, string Text, int ChatId)>();
        await using var alex = new HubConnectionBuilder() // the student's open portal, listening on the hub
            .WithUrl(new Uri(new Uri(_stub.BaseUrl), "chathub"), o => o.AccessTokenProvider = async () =>
                (await new StubAccessTokenProvider(_stub, "alex.student").RequestAccessToken()).TryGetToken(out var t) ? t.Value : null)
            .Build();
        // The handler is registered before StartAsync, so it is in place once the connection is
        // up; TrySetResult keeps only the first message.
        alex.On<string, string, int>("ReceiveMessage", (user, text, chatId) => received.TrySetResult((user, text, chatId)));
        await alex.StartAsync();
        await using var company = Context(_stub, "riley.recruiter", "Company");
        var cut = OpenChatWith(company, "Alex Rivera");
        // The seeded history has to be on screen before the send.
        cut.WaitForAssertion(() => Assert.Contains("I'm free most afternoons.", cut.Find("#chat-messages").TextContent), Wait);

        cut.Find("textarea.chat-input").Input("Can we talk on Monday?");
        Press(cut, "input.message-send");

        // The live message carries the sender's username and chat id 1.
        Assert.Equal(("riley.recruiter", "Can we talk on Monday?", 1), await received.Task.WaitAsync(Wait));
        Assert.Equal("Can we talk on Monday?", Service<ChatArea.ChatStore>().Chats.Single(c => c.Id == 1).Messages[^1].Text);
    }

    [Fact]
    public async Task ProStudentFindsTheSupportChat()
    {
        _stub.Users.SetRoles("sam.newcomer", "Pro");
        await using var context = Context(_stub, "sam.newcomer", "Pro");

        var cut = OpenChatWith(context, "Student Support");

        Assert.Contains("Student Support", cut.Find(".chat-partner-name").TextContent);
    }
}
