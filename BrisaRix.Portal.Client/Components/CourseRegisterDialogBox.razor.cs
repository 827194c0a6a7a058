/*
 * Shows a confirmation dialog for registering the user to a live course and, after a successful
 * request, replaces it with a success dialog. The render tree builds two DialogBox components and
 * captures their references into fields. ShowAsync opens the first dialog, and that dialog's
 * Confirm button runs RegisterUserToCourseAsync. LoadingMouseClass is the state shared between the
 * handler and the body fragment: it is appended to the class lists while the request is pending.
 * On success the course id is saved in client storage with a one-minute expiry, and then the
 * parent's OnEventRegister callback runs.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using static BrisaRix.Portal.Shared.Routing.ApiRouting.ZohoControllerRoutes;
using DialogBoxComponent = BrisaRix.Common.Components.DialogBoxComponent.DialogBox;

namespace BrisaRix.Portal.Client.Components;

public class CourseRegisterDialogBox : ComponentBase
{
    /// <summary>
    /// Added as an empty attribute to every rendered element so the component's isolated CSS rules,
    /// which select on this attribute, match them.
    /// </summary>
    private const string CssScope = "b-vi6799274k";

    /// <summary>
    /// Empty except while a registration request is pending, so concatenating it into class
    /// attributes normally adds nothing.
    /// </summary>
    private string LoadingMouseClass = string.Empty;
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree, so it stays null until the first render;
    /// ShowAsync and the success path depend on that render having happened.
    /// </summary>
    private DialogBoxComponent _registerDialogBoxRef = null!;
    private DialogBoxComponent _registerConfirmationDialogBoxRef = null!;
    
    /// <summary>
    /// Prefix of the client storage key; StoreLiveEventAsync appends the course id to it.
    /// </summary>
    private const string RegistrationBtnKey = "RegisteredToEvent";

    [Inject]
    private IStringLocalizer<CourseRegisterDialogBox> Localizer { get; set; } = null!;

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;
    
    [Inject] 
    private IClientStorageManager ClientStorageManager { get; set; } = null!;
    
    [Parameter] 
    public ResponseOfGetSingleLiveCourse Course { get; set; } = null!;
    
    [Parameter]
    public EventCallback OnEventRegister { get; set; }
    
    /// <summary>
    /// Sets the loading class, posts Course as JSON to the registration route, then branches on the
    /// status code. Both branches clear the loading class and re-render. On failure the status code
    /// is written to the console and the register dialog stays open, so Confirm can be pressed
    /// again.
    /// </summary>
    private async Task RegisterUserToCourseAsync()
    {
        LoadingMouseClass = "loading-mouse";
        // Re-renders now so the loading class reaches the markup before the request is awaited.
        StateHasChanged();
        
        var httpResponseMessage = await HttpClient
            .PostAsync(RegisterUserToLiveCourse(), JsonContent.Create(Course));

        if (httpResponseMessage.IsSuccessStatusCode)
        {
            // The register dialog is closed before the confirmation is shown, so the two dialogs
            // are never open together.
            await _registerDialogBoxRef.CloseAsync();
            _registerConfirmationDialogBoxRef.Show();

            // The storage key is written before the parent is notified, so anything the parent
            // does in response can already read it.
            await StoreLiveEventAsync();
            
            await OnEventRegister.InvokeAsync();
            
            LoadingMouseClass = string.Empty;
            StateHasChanged();
        }
        else
        {
            Console.WriteLine($"Failed registering live event: {httpResponseMessage.StatusCode}");
            LoadingMouseClass = string.Empty;
            StateHasChanged();
        }
    }
    
    private async Task StoreLiveEventAsync()
    {
        // For example, a course with Id 42 gives the key "RegisteredToEvent42".
        var storageKey = $"{RegistrationBtnKey}{Course.Id}";
        // The stored value is the course id itself and it expires one minute after being written.
        await ClientStorageManager.StoreItemWithExpiryAsync(storageKey, Course.Id, TimeSpan.FromMinutes(1));
    }
    
    /// <summary>
    /// Contains no await, so it completes synchronously; it requires the dialog reference captured
    /// during the first render.
    /// </summary>
    public async Task ShowAsync()
    {
        _registerDialogBoxRef.Show();
    }

    /// <summary>
    /// Renders two sibling dialogs whose Body parameters are this class's fragment methods.
    /// Sequence numbers are fixed constants that never overlap: 0–49 for the first dialog and its
    /// body, 51–63 for the second. This keeps Blazor's diffing stable between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogBoxComponent>(0);
        builder.AddComponentParameter(1, "Classes", "register-modal");
        builder.AddAttribute(2, "Body", (RenderFragment)RenderRegisterBody);
        builder.AddComponentReferenceCapture(49, value => _registerDialogBoxRef = (DialogBoxComponent)value);
        builder.CloseComponent();

        builder.OpenComponent<DialogBoxComponent>(51);
        builder.AddComponentParameter(52, "Classes", "register-confirmation-modal");
        builder.AddAttribute(53, "Body", (RenderFragment)RenderConfirmationBody);
        builder.AddComponentReferenceCapture(63, value => _registerConfirmationDialogBoxRef = (DialogBoxComponent)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Both paragraphs show Course.Name in bold italics. LoadingMouseClass is applied to the text
    /// block and to the button, so both show the loading style during the request.
    /// </summary>
    private void RenderRegisterBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "h4");
        builder.AddAttribute(4, "class", "text-center py-3");
        builder.AddAttribute(5, CssScope);
        builder.AddContent(6, Localizer["Live Course Registration"].Value);
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "register-modal-text text-center " + LoadingMouseClass);
        builder.AddAttribute(10, CssScope);

        builder.OpenElement(11, "p");
        builder.AddAttribute(12, "class", "fs-6 pb-2");
        builder.AddAttribute(13, CssScope);
        builder.OpenElement(14, "b");
        builder.AddAttribute(15, CssScope);
        builder.OpenElement(16, "i");
        builder.AddAttribute(17, CssScope);
        builder.AddContent(18, Course.Name);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(19, " ");
        builder.AddContent(20, Localizer["Live Class levels up your security skills."].Value);
        builder.CloseElement();

        builder.OpenElement(22, "p");
        builder.AddAttribute(23, "class", "fs-6 pb-2");
        builder.AddAttribute(24, CssScope);
        builder.AddContent(25, Localizer["Learn"].Value);
        builder.AddContent(26, " ");
        builder.OpenElement(27, "b");
        builder.AddAttribute(28, CssScope);
        builder.OpenElement(29, "i");
        builder.AddAttribute(30, CssScope);
        builder.AddContent(31, Course.Name);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(32, " ");
        builder.AddContent(33, Localizer["for cybersecurity in this interactive live session."].Value);
        builder.CloseElement();

        builder.OpenElement(35, "h5");
        builder.AddAttribute(36, "class", "py-3 fw-bold");
        builder.AddAttribute(37, CssScope);
        builder.AddContent(38, Localizer["REGISTER NOW TO GET NOTIFIED!"].Value);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "d-flex justify-content-center");
        builder.AddAttribute(42, CssScope);
        builder.OpenElement(43, "button");
        builder.AddAttribute(44, "class", LoadingMouseClass + " btn galrizo-btn-outline-red text-white");
        builder.AddAttribute(45, "id", "confirm-register-btn");
        // Creating the callback with this as receiver makes the component re-render after the
        // async handler finishes.
        builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RegisterUserToCourseAsync));
        builder.AddAttribute(47, CssScope);
        builder.AddContent(48, Localizer["Confirm"].Value);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Static localized text only, shown after RegisterUserToCourseAsync succeeds.
    /// </summary>
    private void RenderConfirmationBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(54, "h4");
        builder.AddAttribute(55, "class", "text-center py-3");
        builder.AddAttribute(56, CssScope);
        builder.AddContent(57, Localizer["Registration Successful"].Value);
        builder.CloseElement();

        builder.OpenElement(59, "p");
        builder.AddAttribute(60, "class", "text-center");
        builder.AddAttribute(61, CssScope);
        builder.AddContent(62, Localizer["Looking forward to see you there!"].Value);
        builder.CloseElement();
    }
}
