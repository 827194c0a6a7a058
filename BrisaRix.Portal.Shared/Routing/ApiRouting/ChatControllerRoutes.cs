/*
 * Builds chat API paths under "api/chat"; PostMessage is a property, while the other members are
 * methods.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class ChatControllerRoutes
{
    internal const string Root = "api/chat";
    
    internal const string Message = "message";
    
    internal const string SupportChat = "support-chat";

    public static string PostMessage => $"{Root}/{Message}";

    /// <summary>
    /// Chat id 3 gives "api/chat/3".
    /// </summary>
    public static string GetChatMessages(int chatId) => $"{Root}/{chatId}";

    /// <summary>
    /// A null receiverId gives "api/chat"; 7 gives "api/chat?receiverId=7".
    /// </summary>
    public static string GetChatList(int? receiverId = null) =>
        Root + (receiverId.HasValue ? $"?receiverId={receiverId}" : string.Empty);

    public static string CheckSupportChat() => $"{Root}/{SupportChat}";

}
