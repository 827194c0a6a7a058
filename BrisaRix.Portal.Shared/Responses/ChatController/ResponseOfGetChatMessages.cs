/*
 * Chat message list holding the sender name and text of each message. The setter copies any
 * sequence into a List, and Empty is a shared static instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrisaRix.Portal.Shared.Responses.ChatController;

public class ResponseOfGetChatMessages
{
    public IEnumerable<Message> Messages
    {
        get => _messages;
        set => _messages = value.ToList();
    }

    private List<Message> _messages = new List<Message>();

    public class Message
    {
        public string FullName { get; set; }
        public string TextMessage { get; set; }
    }
    public static readonly ResponseOfGetChatMessages Empty = new ResponseOfGetChatMessages();
}
