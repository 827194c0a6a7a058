/*
 * Runs a chat panel that loads a conversation's history over HTTP and exchanges live messages
 * through a SignalR hub at "chathub". On initialization it builds the hub connection with a token
 * callback, subscribes to incoming messages filtered by the current chat id, and starts it; if
 * that setup throws, the panel closes and the error alert is raised. Each parameter update reloads
 * the history and sets a flag so that OnAfterRenderAsync scrolls once rendering is done. Sending
 * posts the message to the API first, takes the returned chat id when none was set, then relays
 * the message through the hub. Disposal releases the connection.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components.Chat
{
    public partial class Chat : ComponentBase, IAsyncDisposable
    {
        [Inject] public IAccessTokenProvider AccessTokenProvider { get; set; }
        [Inject] HttpClient HttpClient { get; set; } = null!;

        [Inject] private IJSRuntime JsRuntime { get; init; }
        [Inject] private IConfigurationSettingsProvider SettingsProvider { get; init; }
        [Inject] private IStringLocalizer<Chat> Localizer { get; set; } = null!;
        [Inject] private IImageProvider ImageProvider { get; set; } = null!;

        /// <summary>
        /// Supplies the sender id for the API request, and the Sub and Username values for the hub
        /// relay in Send.
        /// </summary>
        [CascadingParameter] private ResponseOfGetUser UserProperties { get; set; } = null!;

        [Parameter] public Action? Reload { get; set; }

        /// <summary>
        /// The other participant: its Id goes into the API request and its Subject addresses the
        /// hub message.
        /// </summary>
        [Parameter] public MessageReceiver? Receiver { get; set; }

        /// <summary>
        /// A null value means no conversation exists yet; Send fills it from the server response,
        /// and incoming hub messages are kept only when their chat id equals this value.
        /// </summary>
        [Parameter] public int? ChatId { get; set; }

        [Parameter] public Action? HideChat { get; set; }
        [Parameter] public Action? ShowErrorAlert { get; set; }
        /// <summary>
        /// When true, the first successful Send invokes Reload once and then clears this flag.
        /// </summary>
        [Parameter] public bool FirstMessage { get; set; }

        private string? _messageInput;
        private IList<MessageResponse> _messages = new List<MessageResponse>();
        private bool IsHidden = false;
        /// <summary>
        /// Set after history loads and consumed in OnAfterRenderAsync, so the scroll runs only
        /// after a load and not on every render.
        /// </summary>
        private bool _scrollPending;

        private HubConnection? _hubConnection;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                _hubConnection = new HubConnectionBuilder()
                    .WithUrl(new Uri(new Uri(SettingsProvider.PortalApiUrl), "chathub"), options =>
                    {
                        // The client calls this delegate when it needs a token, so a token is
                        // requested from the provider each time rather than stored by the
                        // component.
                        options.AccessTokenProvider = async () =>
                        {
                            var tokenResult = await AccessTokenProvider.RequestAccessToken();
                            tokenResult.TryGetToken(out var token);
                            return token.Value;
                        };
                    })
                    .Build();

                // Handler arguments are the sender's username, the text and the chat id; messages
                // for any other chat are ignored.
                _hubConnection.On<string, string, int>("ReceiveMessage", async (username, message, chatId) =>
                {
                    if (ChatId == chatId)
                    {
                        var messageResponse = new MessageResponse(username, message);
                        _messages.Add(messageResponse);
                        // The callback comes from the hub, not from a UI event, so Blazor will not
                        // re-render on its own; this queues the render before scrolling.
                        StateHasChanged();

                        // Move scroll to the last message
                        await ChatAutoScroll();
                    }
                });

                await _hubConnection.StartAsync();
            }
            catch (Exception)
            {
                // Nulling the connection turns Send into a no-op and lets CloseChatAsync and
                // DisposeAsync skip it.
                _hubConnection = null;
                await CloseChatAsync();
                ShowErrorAlert!.Invoke();
            }
        }

        protected override async Task OnParametersSetAsync()
        {
            try
            {
                if (ChatId is null)
                {
                    _messages.Clear();
                }

                // The fetched history replaces the whole list, so messages added earlier by hub
                // callbacks give way to the server's copy.
                var response =
                    await HttpClient.GetFromJsonAsync<BrisaRix.Portal.Shared.Responses.ChatController
                        .ResponseOfGetChatMessages>(ApiRouting.ChatControllerRoutes.GetChatMessages(ChatId!.Value));
                _messages = response?.Messages.Select(msj => new MessageResponse(msj.FullName, msj.TextMessage))
                    .ToList() ?? new List<MessageResponse>();

                // The scroll is deferred until after the re-render, so it runs once the new
                // messages are drawn.
                _scrollPending = true;

                // Clears the input whenever parameters change, for example when a different chat
                // is selected.
                _messageInput = string.Empty;

            }
            catch (Exception ex)
            {
                // Log the error
                Console.WriteLine(ex.Message);
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (_scrollPending)
            {
                _scrollPending = false;
                await ChatAutoScroll();
            }
        }

        public async Task CloseChatAsync()
        {
            // The panel is hidden first, then a live connection is stopped.
            HideChat!.Invoke();

            if (_hubConnection != null) await _hubConnection.StopAsync();
        }

        public async Task ChatAutoScroll()
        {
            // Calls the page-level JavaScript function ScrollToBottom with the element id
            // "chat-messages".
            await JsRuntime.InvokeAsync<string>("ScrollToBottom", "chat-messages");

        }

        private async Task Send()
        {
            // A missing connection or blank or whitespace-only input means nothing is sent.
            if (_hubConnection is not null && !string.IsNullOrWhiteSpace(_messageInput))
            {

                // Send message to Server
                var request =
                    new BrisaRix.Portal.Shared.Request.ChatController.RequestOfSendMessage()
                    {
                        SenderId = UserProperties!.Id,
                        ReceiverId = Receiver!.Id,
                        Message = _messageInput,
                        ChatId = ChatId
                    };

                // The API save runs before the hub relay, so a failed save shows the alert and
                // returns, and the typed text stays in the input.
                var httpResponse =
                    await HttpClient.PostAsJsonAsync(ApiRouting.ChatControllerRoutes.PostMessage, request);
                if (!httpResponse.IsSuccessStatusCode)
                {
                    ShowErrorAlert?.Invoke();
                    return;
                }
                var response = await httpResponse.Content
                    .ReadFromJsonAsync<BrisaRix.Portal.Shared.Request.ChatController
                        .RequestOfSendMessage>();

                // For a new conversation ChatId is null, so the server-assigned id is adopted here
                // and used by the hub call and later sends; an existing id is kept.
                ChatId ??= response?.ChatId;

                // Send message to other User
                await _hubConnection.SendAsync("SendMessageAsync", UserProperties.Sub!, Receiver.Subject,
                    UserProperties.Username!, _messageInput, ChatId);
                // The input is cleared only after both the save and the relay have completed.
                _messageInput = string.Empty;

                if (FirstMessage)
                {
                    Reload?.Invoke();
                    FirstMessage = false;
                }
            }
        }



        public bool IsConnected => _hubConnection?.State == HubConnectionState.Connected;

        public async ValueTask DisposeAsync()
        {
            if (_hubConnection is not null)
            {
                await _hubConnection.DisposeAsync();
            }
        }

        private void HandleInput(ChangeEventArgs e)
        {
            // Runs on each input change so that Send reads the current text.
            _messageInput = e.Value!.ToString();
        }

        public async Task KeyPress(KeyboardEventArgs e)
        {
            // Only the Enter key triggers a send; every other key is ignored.
            if (e.Key == "Enter")
            {
                await Send();
            }
        }

        /// <summary>
        /// Display model holding the sender name and the text, built both from hub callbacks and
        /// from loaded history.
        /// </summary>
        public class MessageResponse
        {
            public string Username { get; set; }
            public string Message { get; set; }

            public MessageResponse(string username, string message)
            {
                Username = username;
                Message = message;
            }
        }

        public class MessageReceiver
        {
            public int Id { get; set; }
            /// <summary>
            /// Defaults to "Warrior" when no name is assigned.
            /// </summary>
            public string? FullName { get; set; } = "Warrior";
            public string Subject { get; set; }
            public byte[]? ProfileImage { get; set; }
        }
    }
}
