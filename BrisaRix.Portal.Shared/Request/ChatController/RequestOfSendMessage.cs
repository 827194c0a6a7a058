namespace BrisaRix.Portal.Shared.Request.ChatController;

/// <summary>
/// A chat message; the reply carries it back with the chat id that the server gave a new chat.
/// </summary>
public class RequestOfSendMessage
{
    public int SenderId { get; set; }
    public int ReceiverId { get; set; }
    public string Message { get; set; } = string.Empty;
    public int? ChatId { get; set; }
}
