/*
 * Shows a profile card either for the signed-in user or for another student named by UserSubject.
 * OnParametersSetAsync fills the shared view model from the cascaded user data or from the student
 * endpoint. For a student, when an OpenChat callback exists, it resets the chat fields and calls
 * CheckChatExists. BuildRenderTree reads the view model and chat fields to draw the picture, the
 * names and a contact or share button; only the own-profile view gets the image upload control and
 * the stats block. An uploaded image is written into the view model, sent with PUT, and then
 * RequestUserAction is invoked.
 */
using BrisaRix.Portal.Client.Interfaces;
using static BrisaRix.Portal.Client.Shared.CommonLayoutSection;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Profile;
using BrisaRix.Portal.Shared.Interfaces;
using BrisaRix.Portal.Shared.Request.UserController;
using BrisaRix.Portal.Shared.Responses.ChatController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components.Profile;

public class ProfileInformation : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute on every element so styles scoped to this component match; the
    /// same value is also written literally inside the edit-icon markup below.
    /// </summary>
    private const string CssScope = "b-4df85hguei";

    [Inject]
    HttpClient HttpClient { get; init; } = null!;

    [Inject]
    IImageProvider ImageProvider { get; set; } = null!;

    [Inject]
    public IStringLocalizer<ProfileInformation> Localizer { get; set; } = null!;

    [Parameter]
    public string? UserSubject { get; set; }

    [Parameter]
    public Func<Task>? ExportProfile { get; set; }

    [CascadingParameter]
    ResponseOfGetUser? UserProperties { get; set; }

    [CascadingParameter]
    public Action? RequestUserAction { get; set; }
    [CascadingParameter]
    public Action<OpenChatParams>? OpenChat { get; set; }

    /// <summary>
    /// Stays StatsViewModel.Empty until stats load; the own-profile path treats any other value as
    /// already loaded.
    /// </summary>
    IStatsViewModel StatViewModel { get; set; } = StatsViewModel.Empty;

    UserInfoViewModel _profileInformationViewModel = new UserInfoViewModel();

    /// <summary>
    /// Id of an existing chat with the shown student, or null; passed to OpenChat together with
    /// _firstMessage.
    /// </summary>
    private int? _chatId;

    private bool _firstMessage = true;

    /// <summary>
    /// Used as a localization key for the contact button; CheckChatExists switches it to "Open
    /// Chat".
    /// </summary>
    private string _message = "Contact Candidate";
    /// <summary>
    /// With an empty UserSubject this shows the signed-in user from the cascaded UserProperties;
    /// otherwise it fetches the named student. A failed status clears the view model; other
    /// failures are only written to the console and the previous view model stays.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        try
        {
            if (string.IsNullOrEmpty(UserSubject))
            {
                // Returns before any request when no cascaded user exists yet or stats are already
                // loaded. Example: the first call with user data builds the view model and loads
                // stats; a later call with new UserProperties returns here and keeps the old view
                // model.
                if (UserProperties is null || StatViewModel != StatsViewModel.Empty)
                {
                    return;
                }
                _profileInformationViewModel = new UserInfoViewModel(UserProperties);
                // If this returns null, StatViewModel stays Empty, so the next parameter set
                // repeats both the view model build and this request.
                ResponseOfGetUserStatsData? list = await HttpClient.GetFromJsonAsync<ResponseOfGetUserStatsData>(ApiRouting.UserControllerRoutes.GetUserInfo());
                if (list is not null)
                {
                    StatViewModel = new StatsViewModel(list);
                }
                return;
            }

            HttpResponseMessage response = await HttpClient.GetAsync(ApiRouting.UserControllerRoutes.GetStudent(UserSubject));
            if (!response.IsSuccessStatusCode)
            {
                Console.WriteLine(response.StatusCode.ToString());
                // The view model is cleared so no earlier student's information remains visible.
                _profileInformationViewModel = new UserInfoViewModel();
                return;
            }
            // A null result returns early and keeps the previous student's view model, unlike the
            // failed-status branch.
            ResponseOfGetUser? student = JsonConvert.DeserializeObject
                <ResponseOfGetUser>(await response.Content.ReadAsStringAsync());
            if (student is null)
            {
                return;
            }
            _profileInformationViewModel = new UserInfoViewModel(student);
            // The chat fields are reset before the lookup so a student shown after another one
            // does not inherit that student's chat id or button text.
            if (OpenChat is not null)
            {
                _firstMessage = true;
                _chatId = null;
                _message = "Contact Candidate";
                
                // Awaited inside the try, so a failed chat lookup is only written to the console
                // like the other failures.
                await CheckChatExists();
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
    }
    /// <summary>
    /// Asks the browser to convert the picked file to a PNG that fits within 200 by 200 pixels,
    /// then reads it into a buffer sized from the reported file size.
    /// </summary>
    private async Task GetFileAsync(InputFileChangeEventArgs e)
    {
        string type = "image/png";
        IBrowserFile file = await e.File.RequestImageFileAsync(type, 200, 200);
        byte[] image = new byte[file.Size];
        _profileInformationViewModel.ProfileImage = image;
        // OpenReadStream throws when the file exceeds 512000 bytes. Reading loops because
        // ReadAsync may return fewer bytes than asked, and it stops early if the stream ends.
        Stream stream = file.OpenReadStream(512000);
        int read = 0;
        while (read < image.Length)
        {
            int count = await stream.ReadAsync(image.AsMemory(read));
            if (count == 0)
            {
                break;
            }
            read += count;
        }
        // Uploads before re-rendering, so the new picture appears only after the PUT completes.
        await OnProfileUpdateAsync();
        await InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Sends the view model's current image bytes; RequestUserAction runs once the PUT returns,
    /// whatever its status code.
    /// </summary>
    private async Task OnProfileUpdateAsync()
    {
        RequestOfUpdateImage request = new RequestOfUpdateImage
        {
            ProfileImage = _profileInformationViewModel.ProfileImage
        };

        await HttpClient.PutAsJsonAsync(ApiRouting.UserControllerRoutes.PutProfileImage(), request);
        RequestUserAction?.Invoke();
    }
    /// <summary>
    /// Looks up chats for the shown user's Id and switches the button to open an existing chat. It
    /// is also handed to OpenChat as a callback, so the receiver can run the lookup again.
    /// </summary>
    public async Task CheckChatExists()
    {
        ResponseOfGetChatList? response = await HttpClient.GetFromJsonAsync
            <ResponseOfGetChatList>(ApiRouting.ChatControllerRoutes.GetChatList(_profileInformationViewModel.Id));
        if (response is not null && response.ChatListing.Any())
        {
            _firstMessage = false;
            // Single throws when more than one entry is returned; a lone entry supplies the chat
            // id.
            _chatId = response.ChatListing.Single().ChatId;
            _message = "Open Chat";
            // The re-render is requested here because this method can also run from the callback
            // handed to OpenChat.
            StateHasChanged();
        }
    }

    /// <summary>
    /// Sequence numbers are tied to source positions, and each conditional block uses its own
    /// range, so renders can be compared reliably; every OpenElement or OpenComponent has a
    /// matching close.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_profileInformationViewModel is null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row w-100 ms-1 rounded primary__grey pt-4 px-3 pb-3");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "info d-flex");
        builder.AddAttribute(5, CssScope);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-8");
        builder.AddAttribute(8, CssScope);

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "image");
        builder.AddAttribute(11, CssScope);

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "img-profile me-3");
        builder.AddAttribute(14, CssScope);
        builder.OpenElement(15, "img");
        // The provider receives the raw image bytes, which may be null.
        builder.AddAttribute(16, "src", ImageProvider.GetProfileImageSrc(_profileInformationViewModel?.ProfileImage));
        builder.AddAttribute(17, CssScope);
        builder.CloseElement();
        builder.CloseElement();

        // Only the own profile gets the edit label. Its for attribute targets the hidden InputFile
        // by id, so clicking the icon opens the file picker.
        if (string.IsNullOrEmpty(UserSubject))
        {
            builder.OpenElement(18, "label");
            builder.AddAttribute(19, "class", "btn-edit bg-danger");
            builder.AddAttribute(20, "for", "customFile");
            builder.AddAttribute(21, CssScope);
            builder.AddMarkupContent(22, "<img src=\"./img/edit.png\" class=\"img-span-sm\" b-4df85hguei>\n                            ");
            builder.OpenComponent<InputFile>(23);
            builder.AddComponentParameter(24, "class", "d-none");
            builder.AddComponentParameter(25, "id", "customFile");
            builder.AddComponentParameter(26, "accept", "image/jpeg, image/png");
            builder.AddComponentParameter(27, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, GetFileAsync));
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(28, "\n                ");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "text");
        builder.AddAttribute(31, CssScope);
        // A viewed student gets a username heading; the own profile shows only the full name, in
        // bold.
        if (!string.IsNullOrEmpty(UserSubject))
        {
            builder.OpenElement(32, "h4");
            builder.AddAttribute(33, "class", "fw-bolder");
            builder.AddAttribute(34, CssScope);
            builder.AddContent(35, _profileInformationViewModel!.Username);
            builder.CloseElement();
        }
        builder.OpenElement(36, "h5");
        builder.AddAttribute(37, "class", string.IsNullOrEmpty(UserSubject) ? "fw-bold" : string.Empty);
        builder.AddAttribute(38, CssScope);
        builder.AddContent(39, _profileInformationViewModel!.FullName);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(40, "\n            ");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "col-4 d-flex justify-content-end contact-btn-container");
        builder.AddAttribute(43, CssScope);
        // The contact button needs a UserSubject and an OpenChat callback. Otherwise an
        // ExportProfile callback gives a share button, and with neither the column stays empty.
        if (UserSubject is not null && OpenChat is not null)
        {
            builder.OpenElement(44, "button");
            builder.AddAttribute(45, "class", "bg-dark btn galrizo-btn-outline-red mx-3");
            builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                // The chat fields are read at click time, so a chat that CheckChatExists found
                // earlier is passed with its id and _firstMessage set to false.
                OpenChat!.Invoke(new OpenChatParams(
                    _profileInformationViewModel!.Id,
                    UserSubject!,
                    _profileInformationViewModel.FullName,
                    _chatId,
                    _profileInformationViewModel.ProfileImage,
                    _firstMessage,
                    async () => await CheckChatExists()));
            }));
            builder.AddAttribute(47, CssScope);
            // The localizer returns the key itself when no translation exists, so the English text
            // doubles as the fallback.
            builder.AddContent(48, Localizer[_message].Value);
            builder.CloseElement();
        }
        else if (ExportProfile is not null)
        {
            builder.OpenElement(49, "button");
            builder.AddAttribute(50, "class", "bg-dark btn galrizo-btn-outline-red mx-3");
            builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ExportProfile!.Invoke()));
            builder.AddAttribute(52, CssScope);
            builder.AddContent(53, Localizer["Share your Resume"].Value);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        // The stats come from StatViewModel, which is loaded only on the own-profile path.
        if (string.IsNullOrEmpty(UserSubject))
        {
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "mt-4");
            builder.AddAttribute(56, CssScope);
            builder.OpenComponent<StatsData>(57);
            builder.AddComponentParameter(58, "ViewModel", StatViewModel.StatsData);
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
