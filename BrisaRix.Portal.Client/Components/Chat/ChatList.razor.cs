/*
 * Renders page content next to a chat area that only users in the Pro or Company roles see. The
 * chat area is a toggleable dropdown listing the user's chats and, once one is picked, a Chat
 * component for it. Opening the dropdown fetches the chat list over HTTP; for Pro users it first
 * asks the server for a support chat when no entry matches SupportEmail. OpenChat is cascaded to
 * Body so that descendant content can open chats, and the Chat child gets HideChat and
 * ShowErrorAlert as callbacks. BuildChatSection reads the fields below on every render.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Responses.ChatController;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using static BrisaRix.Portal.Client.Shared.CommonLayoutSection;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Client.Components.Chat;

public class ChatList : ComponentBase
{
    [Inject]
    private HttpClient HttpClient { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ChatList> Localizer { get; set; } = null!;

    [Inject]
    private IImageProvider ImageProvider { get; set; } = null!;

    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; init; } = null!;

    /// <summary>
    /// Dropdown open state. ToogleAsync flips it and ResetToogle forces it off, and both keep
    /// _toogleClass in step with it.
    /// </summary>
    private bool _isToogled;
    private bool _isChatOpened;
    /// <summary>
    /// Set by ShowErrorAlert and cleared by its timer three seconds later. While it is true, the
    /// danger alert renders above the chat row.
    /// </summary>
    private bool _ChatError;
    private bool _firstMessage;
    private int? _chatId;
    /// <summary>
    /// Holds either show or an empty string. It is appended to both the chat-list wrapper and the
    /// dropdown-menu classes, so this one value opens or closes both.
    /// </summary>
    private string _toogleClass = string.Empty;
    private Chat.MessageReceiver _receiver = new Chat.MessageReceiver();
    /// <summary>
    /// Null means no list has arrived yet, which renders Loading...; a response whose listing is
    /// empty renders No Chats Available instead.
    /// </summary>
    private ResponseOfGetChatList? ChatResponse;

    [Parameter]
    public RenderFragment Body { get; set; } = null!;

    [CascadingParameter]
    public ResponseOfGetUser CurrentUser { get; set; } = null!;

    /// <summary>
    /// Reload callback handed to the Chat child. OpenChat replaces it from its parameters, and a
    /// null value falls back to StateHasChanged at render time.
    /// </summary>
    public Action Reload { get; set; } = null!;

    /// <summary>
    /// Click handler for the dropdown button. Only the opening click fetches; closing just clears
    /// the class. Blazor renders an async handler when it first yields, so clearing ChatResponse
    /// before the first await shows Loading... while the request runs.
    /// </summary>
    private async Task ToogleAsync()
    {
        _isToogled = !_isToogled;
        _toogleClass = _isToogled ? "show" : string.Empty;

        if (_isToogled)
        {
            try
            {
                // Delete previous state to trigger reload api message
                ChatResponse = null;

                // Fetch the user latest chat
                ChatResponse = await HttpClient
                                   .GetFromJsonAsync<ResponseOfGetChatList>(ApiRouting.ChatControllerRoutes.GetChatList())
                               ?? ResponseOfGetChatList.Empty;

                // For PRO users only - Check if their support chat with "support" exists
                if (CurrentUser.Roles.Contains("Pro"))
                {
                    // If chat does not exist, create the chat.
                    if (!ChatResponse.ChatListing.Any(x => x.Email == SettingsProvider.SupportEmail))
                    {
                        // The response is not read. Every Pro user gets the list fetched again
                        // below, so a chat created by this call appears in ChatResponse.
                        await HttpClient.GetAsync(ApiRouting.ChatControllerRoutes.CheckSupportChat());
                    }
                    
                    ChatResponse = await HttpClient
                                       .GetFromJsonAsync<ResponseOfGetChatList>(
                                           ApiRouting.ChatControllerRoutes.GetChatList())
                                       ?? ResponseOfGetChatList.Empty;
                }
            }
            catch (Exception ex)
            {
                // Reset any stale state
                ChatResponse = ResponseOfGetChatList.Empty;
                // Failures are only written to the console, and the list stays at
                // ResponseOfGetChatList.Empty.
                Console.WriteLine(ex.Message);
            }
        }
    }

    /// <summary>
    /// Runs on focusout of the chat-list wrapper. Moving focus away collapses the dropdown without
    /// fetching anything.
    /// </summary>
    private void ResetToogle()
    {
        _isToogled = false;
        _toogleClass = string.Empty;
    }

    /// <summary>
    /// Public and also cascaded to Body, so both the list entries and descendant content open chats
    /// through it. The StateHasChanged call makes the new chat render when the call comes from
    /// outside this component's own event handlers.
    /// </summary>
    public void OpenChat(OpenChatParams openChat)
    {
        _chatId = openChat.ChatId;
        _receiver.Subject = openChat.UserSubject;
        _receiver.FullName = openChat.UserName;
        _receiver.Id = openChat.UserId;
        _receiver.ProfileImage = openChat.ProfileImage;
        _isChatOpened = true;
        _firstMessage = openChat.FirstMessage;
        Reload = openChat.ReloadComponent;
        StateHasChanged();
    }

    /// <summary>
    /// Replaces the receiver with a fresh MessageReceiver. With _isChatOpened false, the Chat child
    /// leaves the tree on the next render. _chatId keeps its last value until the next OpenChat.
    /// </summary>
    public void HideChat()
    {
        _receiver = new Chat.MessageReceiver();
        _isChatOpened = false;
        StateHasChanged();
    }

    public void ShowErrorAlert()
    {
        _ChatError = true;
        StateHasChanged();

        // Set a timer to hide the _ChatError flag after 3 seconds
        var timer = new Timer(_ =>
            {
                _ChatError = false;
                StateHasChanged();
            },
            null, 3000,
            Timeout.Infinite);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "content position-relative");

        // IsFixed true tells the cascading value not to notify descendants of changes, so they
        // read the OpenChat delegate once.
        builder.OpenComponent<CascadingValue<Action<OpenChatParams>>>(2);
        builder.AddComponentParameter(3, "Value", new Action<OpenChatParams>(OpenChat));
        builder.AddComponentParameter(4, "IsFixed", true);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(childBuilder => childBuilder.AddContent(6, Body)));
        builder.CloseComponent();

        builder.OpenComponent<AuthorizeView>(7);
        // AuthorizeView takes a comma-separated role list, so the chat section renders for users
        // in either role and for no one else. Body still renders for every user.
        builder.AddComponentParameter(8, "Roles", "Pro, Company");
        // The authentication state is ignored; the BuildChatSection method group becomes the child
        // fragment.
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment<AuthenticationState>)(context => BuildChatSection));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void BuildChatSection(RenderTreeBuilder builder)
    {
        if (_ChatError)
        {
            builder.AddMarkupContent(10, "<div class=\"alert alert-danger float-start\" role=\"alert\">There was an error opening the chat.</div>");
        }

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "chat-row-container");
        builder.OpenElement(13, "div");

        // The Chat component exists only while a chat is open. It receives the chat ID, receiver
        // and first-message flag that OpenChat stored.
        if (_isChatOpened)
        {
            builder.OpenComponent<Chat>(14);
            builder.AddComponentParameter(15, "HideChat", new Action(HideChat));
            builder.AddComponentParameter(16, "ShowErrorAlert", new Action(ShowErrorAlert));
            builder.AddComponentParameter(17, "ChatId", _chatId);
            builder.AddComponentParameter(18, "Receiver", _receiver);
            builder.AddComponentParameter(19, "FirstMessage", _firstMessage);
            builder.AddComponentParameter(20, "Reload", Reload ?? new Action(StateHasChanged));
            builder.CloseComponent();
        }

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "chat-list dropup " + _toogleClass);
        builder.AddAttribute(23, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, ResetToogle));

        builder.OpenElement(24, "button");
        builder.AddAttribute(25, "class", "chat-list-dropdown");
        builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToogleAsync));
        builder.OpenElement(27, "span");
        builder.AddContent(28, Localizer["Student Support "].Value);
        builder.CloseElement();
        builder.AddMarkupContent(29, "<i class=\"icon-arrow fa-solid fa- fa-chevron-up\"></i>");
        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "dropdown-menu " + _toogleClass);

        // Three states: no response or a null listing shows Loading..., a non-empty listing shows
        // one entry per chat, and an empty listing shows No Chats Available.
        if (ChatResponse?.ChatListing == null)
        {
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "chat-list-text");
            builder.OpenElement(34, "span");
            builder.AddContent(35, Localizer["Loading..."].Value);
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (ChatResponse.ChatListing.Any())
        {
            foreach (var chatInfo in ChatResponse.ChatListing)
            {
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "chat-info");
                // Uses mousedown because it fires before focus moves. The chat therefore opens
                // before the wrapper's focusout runs ResetToogle and hides the menu.
                builder.AddAttribute(38, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                    OpenChat(new OpenChatParams(chatInfo.UserId, chatInfo.Subject, chatInfo.FullName, chatInfo.ChatId, chatInfo.ProfileImage, false, null))));
                builder.OpenElement(39, "img");
                // IImageProvider turns the profile image bytes into an img src.
                builder.AddAttribute(40, "src", ImageProvider.GetProfileImageSrc(chatInfo.ProfileImage));
                builder.CloseElement();
                builder.OpenElement(41, "span");
                builder.AddContent(42, chatInfo.FullName);
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else
        {
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "chat-list-text");
            builder.OpenElement(45, "span");
            builder.AddContent(46, Localizer["No Chats Available"].Value);
            builder.CloseElement();
            builder.CloseElement();
        }

        // Closes, in order, the dropdown menu, the chat-list wrapper, the unclassed inner div and
        // chat-row-container.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
