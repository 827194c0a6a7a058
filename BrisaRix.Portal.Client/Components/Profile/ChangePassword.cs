/*
 * Renders a password-change form for the signed-in user, built by hand with a render tree instead
 * of markup. The EditForm's valid-submit callback runs OnPasswordChanged, which checks the view
 * model, posts the old and new passwords as JSON, and shows the server's message through
 * UpdateResultMessage. When the server reports success, the handler waits, records sign-out state
 * and navigates to the logout route. The three inputs share one view model, which is replaced with
 * an empty instance on cancel and after any successful HTTP response. The message text and its CSS
 * class are fields read back on every render.
 */
using System.Linq.Expressions;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.ViewModels.Profile;
using BrisaRix.Portal.Shared.Request.AccountController;
using BrisaRix.Portal.Shared.Responses.AccountController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace BrisaRix.Portal.Client.Components.Profile;

public class ChangePassword : ComponentBase
{
    /// <summary>
    /// Used for errors, as the starting message class, and as the class of each field's validation
    /// message.
    /// </summary>
    private const string FailedResultClass = "text-danger";
    private const string OkResultClass = "text-success";

    private string _resultMessage = string.Empty;
    private string _resultMessageClass = FailedResultClass;
    /// <summary>
    /// Replaced whole instead of cleared field by field; because EditForm takes it as Model, the
    /// next render hands the form the new instance.
    /// </summary>
    private ChangePasswordViewModel _viewModel = ChangePasswordViewModel.Empty;

    [Inject] private HttpClient HttpClient { get; init; }

    [Inject] private SignOutSessionStateManager SignOutManager { get; init; }

    [Inject] private NavigationManager Navigation { get; init; }

    /// <summary>
    /// Bound to the Cancel button; the event callback re-renders the component, so the emptied
    /// fields and hidden message show without an explicit StateHasChanged.
    /// </summary>
    private void OnFormReset()
    {
        _viewModel = ChangePasswordViewModel.Empty;
        _resultMessage = string.Empty;
    }

    private async Task OnPasswordChanged()
    {
        // Runs only after EditForm's data-annotation validation has passed; a false IsValid shows
        // the mismatch message and sends no request.
        if (!_viewModel.IsValid)
        {
            UpdateResultMessage(FailedResultClass, "New Password fields should be the same");
            return;
        }

        var result = await HttpClient.PostAsJsonAsync(
            ApiRouting.AccountControllerRoutes.PostChangePassword(),
            new RequestOfChangePassword
            {
                NewPassword = _viewModel.NewPassword.Trim(),
                OldPassword = _viewModel.OldPassword.Trim()
            }
        );

        // A non-success HTTP status keeps the typed values and shows a generic error.
        if (!result.IsSuccessStatusCode)
        {
            UpdateResultMessage(FailedResultClass, "Something went wrong. Please, try again later!");
            return;
        }

        // Cleared before the body is read, so the fields empty even when the server reports a
        // failed change.
        _viewModel = ChangePasswordViewModel.Empty;

        var responseMessage = await result.Content.ReadFromJsonAsync<ResponseOfChangePassword>();
        // Only the Success status counts; any other status shows the server's message in the error
        // class and stops before sign-out.
        var resultStatus = responseMessage.Status == BrisaRix.Portal.Shared.Enums.ChangePasswordRequestStatus.Success;

        UpdateResultMessage(resultStatus ? OkResultClass : FailedResultClass, responseMessage.Message);

        if (!resultStatus) return;

        await Task.Delay(2000); //Delay for user to read result message
        // The sign-out state is recorded before navigating so that the logout route sees a
        // sign-out started by this app.
        await SignOutManager.SetSignOutState();
        Navigation.NavigateTo("/authentication/logout", false, false);
    }

    /// <summary>
    /// Calls StateHasChanged because the handler is still running; this lets the message appear
    /// during the later awaits and the delay.
    /// </summary>
    private void UpdateResultMessage(string cssClass, string message)
    {
        _resultMessageClass = cssClass;
        _resultMessage = message;
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddComponentParameter(1, nameof(EditForm.Model), _viewModel);
        builder.AddComponentParameter(2, "class", "form div-background pt-4 px-3 pb-3");
        builder.AddComponentParameter(3, nameof(EditForm.OnValidSubmit),
            EventCallback.Factory.Create<EditContext>(this, OnPasswordChanged));
        // The form's EditContext is ignored; the child content always comes from BuildFormContent.
        builder.AddComponentParameter(4, nameof(EditForm.ChildContent),
            (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        // The span is emitted only when there is text; because the sequence numbers are fixed, the
        // diff still matches the later elements when 1–4 are absent.
        if (!string.IsNullOrWhiteSpace(_resultMessage))
        {
            builder.OpenElement(1, "small");
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", _resultMessageClass);
            builder.AddContent(4, _resultMessage);
            builder.CloseElement();
            builder.CloseElement();
        }

        // Each row gets its own region because BuildPasswordRow restarts its sequence numbers at
        // 0; regions keep the three calls from colliding.
        builder.OpenRegion(5);
        BuildPasswordRow(builder, "Old Password", _viewModel.OldPassword,
            value => _viewModel.OldPassword = value, () => _viewModel.OldPassword);
        builder.CloseRegion();
        builder.AddMarkupContent(6, "\n    ");

        builder.OpenRegion(7);
        BuildPasswordRow(builder, "New Password", _viewModel.NewPassword,
            value => _viewModel.NewPassword = value, () => _viewModel.NewPassword);
        builder.CloseRegion();
        builder.AddMarkupContent(8, "\n    ");

        builder.OpenRegion(9);
        BuildPasswordRow(builder, "Confirm Password", _viewModel.ConfirmNewPassword,
            value => _viewModel.ConfirmNewPassword = value, () => _viewModel.ConfirmNewPassword);
        builder.CloseRegion();
        builder.AddMarkupContent(10, "\n    ");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "form-row");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col d-flex justify-content-center");
        // Submit is static markup that triggers EditForm's submit, while the reset button clears
        // state through OnFormReset.
        builder.AddMarkupContent(15,
            "<button type=\"submit\" class=\"btn btn-outline-danger main__text__color me-4\">Submit</button>\n            ");
        builder.OpenElement(16, "button");
        builder.AddAttribute(17, "type", "reset");
        builder.AddAttribute(18, "class", "btn btn-outline-danger main__text__color");
        builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnFormReset));
        builder.AddContent(20, "Cancel");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds one password input with manual two-way binding: value is formatted in, onChange
    /// writes the edited string back through the setter lambda, and field tells ValidationMessage
    /// which model property to report on.
    /// </summary>
    private void BuildPasswordRow(RenderTreeBuilder builder, string placeholder, string value,
        Action<string> onChange, Expression<Func<string>> field)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-row mb-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenElement(4, "input");
        builder.AddAttribute(5, "type", "password");
        builder.AddAttribute(6, "class", "col form-control bg-transparent main__text__color");
        builder.AddAttribute(7, "placeholder", placeholder);
        builder.AddAttribute(8, "value", BindConverter.FormatValue(value));
        builder.AddAttribute(9, "onchange", EventCallback.Factory.CreateBinder(this, onChange, value));
        // Marks onchange as updating value, so a re-render does not overwrite the text the browser
        // already holds in the input.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(10, "\n            ");
        builder.OpenElement(11, "small");
        builder.OpenComponent<ValidationMessage<string>>(12);
        builder.AddComponentParameter(13, nameof(ValidationMessage<string>.For), field);
        builder.AddComponentParameter(14, "class", FailedResultClass);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
