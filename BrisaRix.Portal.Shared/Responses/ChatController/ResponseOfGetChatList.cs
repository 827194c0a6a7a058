using System;
using System.Collections.Generic;
using System.Linq;

namespace BrisaRix.Portal.Shared.Responses.ChatController;

/// <summary>
/// Chat listing; Empty is one shared static instance, so its list should not be changed through a
/// cast.
/// </summary>
public class ResponseOfGetChatList
{
    public IEnumerable<ChatInfo> ChatListing
    {
        get => _chatListing;
        set => _chatListing = value.ToList();
    }

    private List<ChatInfo> _chatListing = new List<ChatInfo>();

    public class ChatInfo
    {
        public int ChatId { get; set; }
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Any code, including a deserializer, can set this time, so callers see the value they
        /// are given.
        /// </summary>
        public DateTime LastMessageTime { get; set; }
        public byte[] ProfileImage { get; set; }
    }
    public static readonly ResponseOfGetChatList Empty = new ResponseOfGetChatList();
}
