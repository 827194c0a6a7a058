/*
 * Contract for a chat dialog service that lists the open chats, opens, minimizes and closes chat
 * dialogs, and raises async events when a chat updates or closes.
 */
using System.Collections.ObjectModel;
using BrisaRix.Portal.Client.Shared;
using ChatObject = BrisaRix.Portal.Shared.Responses.ChatController.ResponseOfGetChatList.ChatInfo;

namespace BrisaRix.Portal.Client.Interfaces.Chat;

public interface IChatDialogService
{
    public event Func<Task>? ChatUpdatedEvent;

    public event Func<Task>? ChatClosedEvent;

    public ObservableCollection<ChatObject>? GetChatsInformation();

    public Task OpenChatAsync(CommonLayoutSection.OpenChatParams chatParams);

    public Task ChangeMinimizeChat(int? chatId);

    public Task CloseChatDialog(int chatId);
}
