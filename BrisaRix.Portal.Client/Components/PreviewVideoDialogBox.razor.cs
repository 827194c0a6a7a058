using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// Represents a preview video dialog box component.
/// </summary>
public class PreviewVideoDialogBox : ComponentBase
{
    /// <summary>
    /// The title shown in the header of the dialog box.
    /// </summary>
    public string Title = "RalleMex Platform Tutorial";

    /// <summary>
    /// Set by the reference capture during render, so it is null until the first render has
    /// finished; showing earlier would throw.
    /// </summary>
    private DialogBox _dialogBoxRef = null!;

    // Key for local storage
    private const string ModalShownKey = "VideoModalShown";

    /// <summary>
    /// Gets or sets the JavaScript runtime.
    /// </summary>
    [Inject]
    private IJSRuntime? JSRuntime { get; set; }

    /// <summary>
    /// Gets the user authentication helper.
    /// </summary>
    [Inject]
    private IUserAuthHelper UserAuthHelper { get; init; } = null!;

    /// <summary>
    /// Represents the configuration settings provider.
    /// </summary>
    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; init; } = null!;

    /// <summary>
    /// Represents the user properties.
    /// </summary>
    [CascadingParameter]
    private ResponseOfGetUser UserProperties { get; set; } = null!;

    /// <summary>
    /// Represents the event callback for closing the dialog box.
    /// </summary>
    [Parameter]
    public EventCallback<bool> CloseEventCallback { get; set; }
    
    /// <summary>
    ///  Show video modal on first login.
    /// </summary>
    public async Task ShowVideoModalOnFirstLoginAsync()
    {
        // Check if user has Pro role
        var hasProRole = UserProperties.Roles.Contains("Pro");

        // Check if the modal has been shown before
        var hasBeenShown = hasProRole && !await IsVideoModalShownAsync();

        // The flag is true only for a Pro user whose local storage has no marker yet, so despite
        // its name it means "should show now".
        if (hasBeenShown)
        {
            // The marker is written before showing, so a reload or a second call never shows the
            // tutorial again even if the user never closes it.
            await JSRuntime!.InvokeVoidAsync("localStorage.setItem", ModalShownKey, "true");
            _dialogBoxRef.Show();
        }
    }

    /// <summary>
    /// Closes the dialog box.
    /// </summary>
    public async Task CloseAsync()
    {
        // The parent is notified first, then the marker is written again so closing alone also
        // keeps the tutorial from reappearing.
        await CloseEventCallback.InvokeAsync(true);
        await JSRuntime!.InvokeVoidAsync("localStorage.setItem", ModalShownKey, "true");
    }

    /// <summary>
    /// Any non-empty stored value counts as shown; a missing key comes back as null and reads as
    /// not shown.
    /// </summary>
    private async Task<bool> IsVideoModalShownAsync()
    {
        var modalShown = await JSRuntime!.InvokeAsync<string>("localStorage.getItem", ModalShownKey);
        return string.IsNullOrEmpty(modalShown) ? false : true;
    }

    /// <summary>
    /// Builds the dialog box that embeds the tutorial video.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dummy-div");
        builder.OpenComponent<DialogBox>(2);
        builder.AddComponentParameter(3, "IsScrollableVertically", false);
        builder.AddComponentParameter(4, "Classes", "preview-modal border-0");
        builder.AddAttribute(5, "Header", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenElement(0, "h5");
            headerBuilder.AddAttribute(1, "class", "fw-bolder");
            headerBuilder.AddContent(2, Title);
            headerBuilder.CloseElement();
        }));
        builder.AddAttribute(6, "Body", (RenderFragment)(bodyBuilder =>
        {
            bodyBuilder.OpenElement(0, "div");
            bodyBuilder.AddAttribute(1, "class", "video");
            bodyBuilder.OpenElement(2, "iframe");
            bodyBuilder.AddAttribute(3, "width", "100%");
            bodyBuilder.AddAttribute(4, "height", "600vh");
            // The video address comes from configuration, so changing the tutorial needs no code
            // change.
            bodyBuilder.AddAttribute(5, "src", SettingsProvider.VideoTutorialUrl);
            bodyBuilder.AddAttribute(6, "title", "YouTube video player");
            bodyBuilder.AddAttribute(7, "frameborder", "0");
            bodyBuilder.AddAttribute(8, "allow", "accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture; web-share");
            bodyBuilder.AddAttribute(9, "referrerpolicy", "strict-origin-when-cross-origin");
            bodyBuilder.AddAttribute(10, "allowfullscreen");
            bodyBuilder.CloseElement();
            bodyBuilder.CloseElement();
        }));
        // Captures the rendered dialog so the show call above can open it.
        builder.AddComponentReferenceCapture(7, component => _dialogBoxRef = (DialogBox)component);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
