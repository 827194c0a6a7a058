// Stand-in for the portal REST API's chat controller and its SignalR hub: chats between two users
// (companies and Pro students, as the portal offers them; Pro students also get a support chat with
// the support desk of Data/chats.json), their messages, and live delivery at /chathub
// (SendMessageAsync in, ReceiveMessage out to both sides). Chats are seeded from Data/chats.json.
using BrisaRix.Portal.Shared.Request.ChatController;
using BrisaRix.Portal.Shared.Responses.ChatController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;
using Microsoft.AspNetCore.SignalR;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class ChatArea : IApiArea
{
    public static readonly string[] Roles = ["Pro", "Company"];

    public sealed class Party
    {
        public int Id { get; set; }
        public string Sub { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string FullName { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
    }

    public sealed class Message
    {
        public int SenderId { get; set; }
        public string Text { get; set; } = string.Empty;
        public DateTime SentAt { get; set; }
    }

    public sealed class ChatRecord
    {
        public int Id { get; set; }
        public int[] UserIds { get; set; } = [];
        public List<Message> Messages { get; set; } = [];
    }

    public sealed class ChatStore
    {
        public Party SupportDesk { get; set; } = new();
        public List<ChatRecord> Chats { get; set; } = [];

        public ChatRecord FindOrCreate(int userId, int otherId)
        {
            var chat = Chats.FirstOrDefault(c => c.UserIds.Contains(userId) && c.UserIds.Contains(otherId));
            if (chat == null)
                Chats.Add(chat = new ChatRecord { Id = Chats.Select(c => c.Id).DefaultIfEmpty().Max() + 1, UserIds = [userId, otherId] });
            return chat;
        }
    }

    /// <summary>The hub addresses users by the token's "sub" claim.</summary>
    public sealed class SubUserIdProvider : IUserIdProvider
    {
        public string? GetUserId(HubConnectionContext connection) => connection.User.FindFirst("sub")?.Value;
    }

    public sealed class ChatHub(ChatStore chats, UserStore users) : Hub
    {
        public async Task SendMessageAsync(string senderSub, string receiverSub, string username, string message, int? chatId)
        {
            var sender = users.FindBySub(Context.UserIdentifier);
            bool delivered;
            lock (chats)
                delivered = sender != null && chatId is { } id && chats.Chats.Any(c => c.Id == id && c.UserIds.Contains(sender.Id))
                    && FindParty(receiverSub, users, chats) is { } receiver && chats.Chats.Any(c => c.Id == id && c.UserIds.Contains(receiver.Id));
            if (delivered) await Clients.Users(Context.UserIdentifier!, receiverSub).SendAsync("ReceiveMessage", sender!.Username, message, chatId!.Value);
        }
    }

    public void AddServices(IServiceCollection services)
    {
        services.AddSignalR();
        services.AddSingleton<IUserIdProvider, SubUserIdProvider>();
        services.AddSingleton(_ => SeedData.Load<ChatStore>("chats"));
    }

    public void MapEndpoints(IEndpointRouteBuilder endpoints)
    {
        endpoints.MapHub<ChatHub>("/chathub").RequireAuthorization();
        var app = endpoints.MapGroup("").RequireAuthorization();

        app.MapGet("/" + ChatControllerRoutes.GetChatList(), (int? receiverId, HttpContext ctx, ChatStore chats, UserStore users) => ForChatRoles(ctx, user =>
        {
            lock (chats)
                return Results.Ok(new
                {
                    ChatListing = chats.Chats
                        .Where(c => c.UserIds.Contains(user.Id) && (receiverId == null || c.UserIds.Contains(receiverId.Value)))
                        .OrderByDescending(c => c.Messages.Select(m => m.SentAt).DefaultIfEmpty().Max())
                        .Select(c => (Chat: c, Other: FindParty(c.UserIds.First(id => id != user.Id), users, chats)))
                        .Where(x => x.Other != null)
                        .Select(x => new
                        {
                            ChatId = x.Chat.Id,
                            UserId = x.Other!.Id,
                            x.Other.FullName,
                            x.Other.Email,
                            Subject = x.Other.Sub,
                            LastMessageTime = x.Chat.Messages.Select(m => m.SentAt).DefaultIfEmpty().Max(),
                            ProfileImage = users.FindBySub(x.Other.Sub)?.ProfileImage,
                        }).ToList(),
                });
        }));

        app.MapGet("/" + ChatControllerRoutes.CheckSupportChat(), (HttpContext ctx, ChatStore chats) => ForChatRoles(ctx, user =>
        {
            if (!user.Roles.Contains("Pro")) return Results.Forbid();
            lock (chats) return Results.Ok(new { ChatId = chats.FindOrCreate(user.Id, chats.SupportDesk.Id).Id });
        }));

        app.MapGet("/api/chat/{chatId:int}", (int chatId, HttpContext ctx, ChatStore chats, UserStore users) => ForChatRoles(ctx, user =>
        {
            lock (chats)
            {
                var chat = chats.Chats.FirstOrDefault(c => c.Id == chatId && c.UserIds.Contains(user.Id));
                if (chat == null) return Results.NotFound();
                // The portal tells its own messages from the partner's by comparing this name with its user name.
                return Results.Ok(new ResponseOfGetChatMessages
                {
                    Messages = chat.Messages.Select(m => new ResponseOfGetChatMessages.Message
                    {
                        FullName = FindParty(m.SenderId, users, chats)?.Username ?? string.Empty,
                        TextMessage = m.Text,
                    }),
                });
            }
        }));

        app.MapPost("/" + ChatControllerRoutes.PostMessage, (RequestOfSendMessage body, HttpContext ctx, ChatStore chats, UserStore users) => ForChatRoles(ctx, user =>
        {
            if (string.IsNullOrWhiteSpace(body.Message)) return Results.BadRequest("Empty message.");
            lock (chats)
            {
                var chat = body.ChatId is { } id
                    ? chats.Chats.FirstOrDefault(c => c.Id == id && c.UserIds.Contains(user.Id))
                    : FindParty(body.ReceiverId, users, chats) is { } receiver && receiver.Id != user.Id ? chats.FindOrCreate(user.Id, receiver.Id) : null;
                if (chat == null) return Results.NotFound();
                chat.Messages.Add(new Message { SenderId = user.Id, Text = body.Message.Trim(), SentAt = DateTime.UtcNow });
                return Results.Ok(new RequestOfSendMessage { SenderId = user.Id, ReceiverId = chat.UserIds.First(i => i != user.Id), Message = body.Message, ChatId = chat.Id });
            }
        }));
    }

    private static IResult ForChatRoles(HttpContext ctx, Func<StubUser, IResult> handle) =>
        ctx.CurrentUser() is not { } user ? Results.Unauthorized()
        : user.Roles.Intersect(Roles).Any() ? handle(user) : Results.Forbid();

    private static Party? FindParty(int id, UserStore users, ChatStore chats) =>
        id == chats.SupportDesk.Id ? chats.SupportDesk : users.All().FirstOrDefault(u => u.Id == id) is { } u ? ToParty(u) : null;

    private static Party? FindParty(string? sub, UserStore users, ChatStore chats) =>
        sub == chats.SupportDesk.Sub ? chats.SupportDesk : users.FindBySub(sub) is { } u ? ToParty(u) : null;

    private static Party ToParty(StubUser u) => new() { Id = u.Id, Sub = u.Sub, Username = u.Username, FullName = $"{u.FirstNames} {u.LastNames}".Trim(), Email = u.Email };
}
