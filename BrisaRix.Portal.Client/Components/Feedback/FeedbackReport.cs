/*
 * Renders a feedback form whose three text inputs are bound to a view model and checked by data
 * annotations. On a valid submit it posts the entered values, together with the cascaded user's
 * email, as JSON to the feedback route. The HTTP result picks a localized message, an icon class
 * and an alert class, and BuildRenderTree shows these in an Alert above the form once
 * ShouldShowAlert is set. After each completed post the view model is replaced by a fresh one, so
 * the form clears on success and on error. Nothing here sets the alert flag back to false.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.ViewModels.Feedback;
using BrisaRix.Portal.Shared.Request.FeedbackController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Feedback;

public class FeedbackReport : ComponentBase
{
    [Inject] private HttpClient HttpClient { get; init; } = default!;
    [Inject] private IStringLocalizer<FeedbackReport> Localizer { get; set; } = default!;

    /// <summary>
    /// Supplied by an ancestor's CascadingValue of this type; when no ancestor provides one it
    /// stays null and SenderMail is posted as null.
    /// </summary>
    [CascadingParameter] private ResponseOfGetUser? UserProperties { get; set; }

    /// <summary>
    /// Message, IconClass and AlertClass are written only by OnValidReportSubmit and read only
    /// inside the ShouldShowAlert branch, so their empty defaults are never displayed.
    /// </summary>
    private string Message { get; set; } = string.Empty;
    private string IconClass { get; set; } = string.Empty;
    public string AlertClass { get; set; } = string.Empty;

    private bool ShouldShowAlert { get; set; } = false;

    /// <summary>
    /// Serves as the EditForm Model; when a new instance is assigned, EditForm builds a new
    /// EditContext, which drops the earlier field values and validation messages together.
    /// </summary>
    private FeedbackViewModel _feedbacktVm = new();

    /// <summary>
    /// Reached only through EditForm's OnValidSubmit, which means DataAnnotationsValidator has
    /// already accepted every field of the view model.
    /// </summary>
    private async Task OnValidReportSubmit()
    {
        var body = new RequestSendFeedback
        {
            SenderMail = UserProperties?.Email,
            IssueTitle = _feedbacktVm.IssueTitle,
            FeedbackLocation = _feedbacktVm.FeedbackLocation,
            Description = _feedbacktVm.Description
        };
        // If the request itself throws, for example on a network failure, the exception leaves the
        // method before either branch runs, so no alert appears and the form keeps its values.
        var response = await HttpClient.PostAsJsonAsync(ApiRouting.FeedbackRoutes.SendFeedbackReport(), body);

        // Any 2xx status takes the success branch; every other status, such as 400 or 500, takes
        // the error branch.
        if (response.IsSuccessStatusCode)
        {
            Message = Localizer["Thank you! Your Feedback has been sent successfully."];
            IconClass = "fa-check";
            AlertClass = "alert-success";
        }
        else
        {
            Message = Localizer["Sorry! There has been an error."];
            IconClass = "fa-times";
            AlertClass = "alert-danger";
        }

        // The reset runs after both outcomes, so text typed before a failed send is cleared as
        // well.
        _feedbacktVm = new FeedbackViewModel();
        ShouldShowAlert = true;
        // Requests a render that shows the alert and the empty form; the callback is created with
        // this component as receiver, so a render would also follow when the task ends.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can match frames between
    /// renders; the Alert always owns 0 to 3, which keeps the form's numbers the same whether or
    /// not the alert is present.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (ShouldShowAlert)
        {
            __builder.OpenComponent<Alert>(0);
            __builder.AddAttribute(1, "AlertClass", AlertClass);
            __builder.AddAttribute(2, "IconClass", IconClass);
            __builder.AddAttribute(3, "Message", Message);
            __builder.CloseComponent();
        }

        __builder.OpenComponent<EditForm>(4);
        __builder.AddAttribute(5, "Model", _feedbacktVm);
        // The factory adapts the parameterless handler to an EditContext callback; the context
        // that EditForm passes in is ignored.
        __builder.AddAttribute(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidReportSubmit));
        __builder.AddAttribute(7, "class", "form div-background pt-3 px-3 pb-3");
        // The EditContext argument is not used; the inner builder writes the whole form body for
        // each render of EditForm.
        __builder.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => __builder2 =>
        {
            // Attaches the data annotation attributes of FeedbackViewModel to the EditContext;
            // without it EditForm would treat the model as valid and call OnValidSubmit without
            // checks.
            __builder2.OpenComponent<DataAnnotationsValidator>(9);
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(10, "\n    ");
            __builder2.OpenElement(11, "div");
            __builder2.AddAttribute(12, "class", "form-row mb-2");

            __builder2.OpenElement(13, "div");
            __builder2.AddAttribute(14, "class", "col");

            __builder2.OpenComponent<InputText>(15);
            __builder2.AddAttribute(16, "id", "issue-title");
            __builder2.AddAttribute(17, "class", "col form-control bg-transparent main__text__color");
            __builder2.AddAttribute(18, "placeholder", Localizer["Issue title"]);
            // Value, ValueChanged and ValueExpression together form two-way binding: Value shows
            // the field, ValueChanged writes edits back into the view model, and ValueExpression
            // tells the input which field it tracks for validation.
            __builder2.AddAttribute(19, "Value", _feedbacktVm.IssueTitle);
            __builder2.AddAttribute(20, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => _feedbacktVm.IssueTitle = __value));
            __builder2.AddAttribute(21, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => _feedbacktVm.IssueTitle));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(22, "\n            ");

            __builder2.OpenElement(23, "small");

            __builder2.OpenComponent<ValidationMessage<string>>(24);
            // For must name the same property as the input's ValueExpression, or messages for
            // IssueTitle would not show under this input.
            __builder2.AddAttribute(25, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => _feedbacktVm.IssueTitle));
            __builder2.AddAttribute(26, "class", "text-danger");
            __builder2.CloseComponent();

            __builder2.CloseElement();

            __builder2.CloseElement();
            __builder2.CloseElement();

            __builder2.AddMarkupContent(27, "\n    ");

            __builder2.OpenElement(28, "div");
            __builder2.AddAttribute(29, "class", "form-row mb-2");

            __builder2.OpenElement(30, "div");
            __builder2.AddAttribute(31, "class", "col");

            __builder2.OpenComponent<InputText>(32);
            __builder2.AddAttribute(33, "id", "bug-location");
            __builder2.AddAttribute(34, "class", "col form-control bg-transparent main__text__color");
            __builder2.AddAttribute(35, "placeholder", Localizer["Where did you find it?"]);
            __builder2.AddAttribute(36, "Value", _feedbacktVm.FeedbackLocation);
            __builder2.AddAttribute(37, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => _feedbacktVm.FeedbackLocation = __value));
            __builder2.AddAttribute(38, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => _feedbacktVm.FeedbackLocation));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(39, "\n            ");

            __builder2.OpenElement(40, "small");

            __builder2.OpenComponent<ValidationMessage<string>>(41);
            __builder2.AddAttribute(42, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => _feedbacktVm.FeedbackLocation));
            __builder2.AddAttribute(43, "class", "text-danger");
            __builder2.CloseComponent();

            __builder2.CloseElement();

            __builder2.CloseElement();
            __builder2.CloseElement();

            __builder2.AddMarkupContent(44, "\n    ");

            __builder2.OpenElement(45, "div");
            __builder2.AddAttribute(46, "class", "form-row mb-2");

            __builder2.OpenElement(47, "div");
            __builder2.AddAttribute(48, "class", "col");

            // A multi-line input for the description; rows and cols are not component parameters,
            // so they are passed through as HTML attributes on the textarea.
            __builder2.OpenComponent<InputTextArea>(49);
            __builder2.AddAttribute(50, "rows", "10");
            __builder2.AddAttribute(51, "cols", "50");
            __builder2.AddAttribute(52, "class", "col form-control bg-transparent main__text__color");
            __builder2.AddAttribute(53, "placeholder", Localizer["Description"]);
            __builder2.AddAttribute(54, "Value", _feedbacktVm.Description);
            __builder2.AddAttribute(55, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => _feedbacktVm.Description = __value));
            __builder2.AddAttribute(56, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => _feedbacktVm.Description));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(57, "\n            ");

            __builder2.OpenElement(58, "small");

            __builder2.OpenComponent<ValidationMessage<string>>(59);
            __builder2.AddAttribute(60, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => _feedbacktVm.Description));
            __builder2.AddAttribute(61, "class", "text-danger");
            __builder2.CloseComponent();

            __builder2.CloseElement();

            __builder2.CloseElement();
            __builder2.CloseElement();

            __builder2.AddMarkupContent(62, "\n    ");

            __builder2.OpenElement(63, "div");
            __builder2.AddAttribute(64, "class", "form-row");

            __builder2.OpenElement(65, "div");
            __builder2.AddAttribute(66, "class", "col d-flex mt-3");

            __builder2.OpenElement(67, "button");
            // A submit-type button makes EditForm validate the model, then either call
            // OnValidReportSubmit or show the validation messages.
            __builder2.AddAttribute(68, "type", "submit");
            __builder2.AddAttribute(69, "class", "btn galrizo-btn-outline-red main__text__color mr-4");
            // Title text of the button
            __builder2.AddContent(70, Localizer["Send"]);
            __builder2.CloseElement(); // Close the button element
            __builder2.CloseElement(); // Close the div with col d-flex mt-3
            __builder2.CloseElement(); // Close the div with form-row
        }));
        __builder.CloseComponent();
    }
}
