/*
 * Collects first name, last name and phone number from a user whose account still needs them.
 * OnParametersSet reads the cascaded user: with no user it logs and leaves the form empty, when
 * ShouldSetAdditionalInfo is false it sends the user to /home, and otherwise it copies the stored
 * values into the view model. BuildRenderTree binds three InputText fields to that view model
 * inside an EditForm and locks any field the stored user already has. When validation passes,
 * OnSubmit posts the values and, on success, reloads the app at /home.
 */
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Request.UserController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;
using System.Net.Http.Json;
namespace BrisaRix.Portal.Client.Pages.Student;
/// <summary>
/// <c><see cref="AdditionalUserInfo"/></c> Page section shown only to first time login users
/// in this page they will fill a short questionary to set their basic information
/// like FirstName, LastName, PhoneNumber
/// </summary>
[Layout(typeof(EmptyLayout))]
[Authorize]
[Route("/additionalinfo")]
public class AdditionalUserInfo : ComponentBase
{
    /// <summary>
    /// Scope attribute added to each plain element, and written inline in the literal img markup,
    /// so the page's scoped CSS selectors match them; components such as InputText do not receive
    /// it here.
    /// </summary>
    private const string CssScope = "b-7ujfclpg4x";

    /// <summary>
    /// Holds the editable copy of the user's values; EditForm validates this instance, and OnSubmit
    /// replaces it after a successful post.
    /// </summary>
    private AdditionalUserInfoViewModel _viewModel = new AdditionalUserInfoViewModel();

    [Inject]
    private IStringLocalizer<AdditionalUserInfo> Localizer { get; set; } = null!;
    [Inject]
    private HttpClient Http { get; init; } = null!;
    [Inject]
    private NavigationManager Navigation { get; init; } = null!;

    [Inject]
    private ILogger<AdditionalUserInfo> Logger { get; init; } = null!;
    /// <summary>
    /// This property contains <c>BrisaRix.Portal.Shared.Responses.UserController.ResponseOfGetUser</c>
    /// to see his basic information loaded in the page
    /// </summary>
    [CascadingParameter]
    public ResponseOfGetUser CurrentUser { get; set; } = null!;

    /// <summary>
    /// Runs each time parameters arrive, so a new cascaded user value copies its names and phone
    /// into the view model again and overwrites anything typed so far.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (CurrentUser is null)
        {
            Logger.LogError("User should not be null");
            return;
        }
        // NavigateTo does not end this method, so the view model is still filled for a user who
        // needs no extra info.
        if (!CurrentUser.ShouldSetAdditionalInfo)
        {
            Navigation.NavigateTo("/home");
        }
        _viewModel.FirstNames = CurrentUser.FirstNames;
        _viewModel.LastNames = CurrentUser.LastNames;
        // A null phone becomes an empty string, so the bound InputText and the later request carry
        // "" instead of null.
        _viewModel.PhoneNumber = CurrentUser.PhoneNumber ?? string.Empty;
    }
    /// <summary>
    /// EditForm calls this only after its EditContext validates, which includes the data annotation
    /// rules that DataAnnotationsValidator registers in the form.
    /// </summary>
    private async Task OnSubmit()
    {
        RequestOfSetAdditionalInfo requestOfSetAdditionalInfo = new RequestOfSetAdditionalInfo()
        {
            FirstNames = _viewModel.FirstNames,
            LastNames = _viewModel.LastNames,
            PhoneNumber = _viewModel.PhoneNumber
        };
        // The body is the JSON of the request built from the current view model values, including
        // fields that were shown locked.
        var response = await Http.PostAsJsonAsync(ApiRouting.UserControllerRoutes.PostAdditionalInfo(), requestOfSetAdditionalInfo);
        if (response.IsSuccessStatusCode)
        {
            // The view model is emptied before navigating; forceLoad: true makes the browser load
            // /home as a new page instead of routing inside the running app.
            _viewModel = new();
            Navigation.NavigateTo("/home", forceLoad: true);
            StateHasChanged();
        }
        else
        {
            // On a failed status the raw response body is logged, and this component shows no
            // message to the user.
            Logger.LogError(await response.Content.ReadAsStringAsync());
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container");
        builder.AddAttribute(2, CssScope);
        // The static logo markup carries the scope attribute inline because it does not go through
        // AddAttribute.
        builder.AddMarkupContent(3, "<img class=\"logo\" src=\"./img/RalleMexCW.png\" b-7ujfclpg4x>\n    ");
        builder.OpenComponent<EditForm>(4);
        builder.AddComponentParameter(5, "Model", _viewModel);
        // The callback is created against this component, so Blazor rerenders the page after
        // OnSubmit finishes.
        builder.AddComponentParameter(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnSubmit));
        // The EditContext argument is not used; the fragment reads the view model and the cascaded
        // user directly.
        builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenElement(8, "div");
            form.AddAttribute(9, "class", "col-md-8 col-xl-8 mx-auto ");
            form.AddAttribute(10, CssScope);
            form.OpenElement(11, "strong");
            form.AddAttribute(12, CssScope);
            form.OpenElement(13, "h2");
            form.AddAttribute(14, "class", "text-center");
            form.AddAttribute(15, CssScope);
            form.AddContent(16, Localizer["Please, fill out this information as the final step to set up your account"].Value);
            form.CloseElement();
            form.CloseElement();
            form.AddMarkupContent(17, "\n            ");
            form.OpenElement(18, "div");
            form.AddAttribute(19, "class", "m-5");
            form.AddAttribute(20, CssScope);
            // Without a user only the heading and an empty container render: there is no
            // validator, no inputs and no submit button, so the form cannot be submitted.
            if (CurrentUser is not null)
            {
                form.OpenElement(21, "section");
                form.AddAttribute(22, "class", "align-items-center justify-content-center text-center");
                form.AddAttribute(23, CssScope);
                form.OpenElement(24, "div");
                form.AddAttribute(25, "class", "text-danger");
                form.AddAttribute(26, CssScope);
                // Registers data annotation validation on the form's EditContext; the
                // ValidationMessage components below show its messages for each field.
                form.OpenComponent<DataAnnotationsValidator>(27);
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(28, "\n                        ");

                // First name
                form.OpenElement(29, "div");
                form.AddAttribute(30, "class", "input-label-name");
                form.AddAttribute(31, CssScope);
                form.OpenElement(32, "label");
                form.AddAttribute(33, CssScope);
                form.AddContent(34, Localizer["First Name"].Value);
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(35, "\n                        ");
                form.OpenElement(36, "div");
                form.AddAttribute(37, "class", "custom-validation-message");
                form.AddAttribute(38, CssScope);
                form.OpenComponent<InputText>(39);
                // Locks the field when the stored first name differs from an empty string: "Ana"
                // disables it, "" leaves it editable, and null also counts as different and
                // disables it.
                form.AddComponentParameter(40, "disabled", CurrentUser.FirstNames != string.Empty);
                form.AddComponentParameter(41, "class", "form-control additional-input");
                form.AddComponentParameter(42, "id", "floatingFNames");
                form.AddComponentParameter(43, "placeholder", Localizer["Enter your first name"]);
                form.AddComponentParameter(44, "Value", _viewModel.FirstNames);
                // ValueChanged writes each edit back to the view model, which holds the value that
                // OnSubmit sends.
                form.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _viewModel.FirstNames = value; }));
                // ValueExpression names the bound field so EditContext can track and validate it,
                // and it matches the For expression of the message below.
                form.AddComponentParameter(46, "ValueExpression", (Expression<Func<string>>)(() => _viewModel.FirstNames));
                form.CloseComponent();
                form.AddMarkupContent(47, "\n                            ");
                form.OpenElement(48, "small");
                form.AddAttribute(49, CssScope);
                form.OpenComponent<ValidationMessage<string>>(50);
                form.AddComponentParameter(51, "For", (Expression<Func<string>>)(() => _viewModel.FirstNames));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(52, "\n                        ");

                // Last name
                form.OpenElement(53, "div");
                form.AddAttribute(54, "class", "input-label-name");
                form.AddAttribute(55, CssScope);
                form.OpenElement(56, "label");
                form.AddAttribute(57, CssScope);
                form.AddContent(58, Localizer["Last Name"].Value);
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(59, "\n                        ");
                form.OpenElement(60, "div");
                form.AddAttribute(61, "class", "custom-validation-message");
                form.AddAttribute(62, CssScope);
                form.OpenComponent<InputText>(63);
                // Same lock rule as the first name, using the stored last name.
                form.AddComponentParameter(64, "disabled", CurrentUser.LastNames != string.Empty);
                form.AddComponentParameter(65, "class", "form-control  additional-input");
                form.AddComponentParameter(66, "id", "floatingLNames");
                form.AddComponentParameter(67, "placeholder", Localizer["Enter your last name"]);
                form.AddComponentParameter(68, "Value", _viewModel.LastNames);
                form.AddComponentParameter(69, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _viewModel.LastNames = value; }));
                form.AddComponentParameter(70, "ValueExpression", (Expression<Func<string>>)(() => _viewModel.LastNames));
                form.CloseComponent();
                form.AddMarkupContent(71, "\n                            ");
                form.OpenElement(72, "small");
                form.AddAttribute(73, CssScope);
                form.OpenComponent<ValidationMessage<string>>(74);
                form.AddComponentParameter(75, "For", (Expression<Func<string>>)(() => _viewModel.LastNames));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(76, "\n                        ");

                // Phone number
                form.OpenElement(77, "div");
                form.AddAttribute(78, "class", "input-label-name");
                form.AddAttribute(79, CssScope);
                form.OpenElement(80, "label");
                form.AddAttribute(81, CssScope);
                form.AddContent(82, Localizer["Phone Number"].Value);
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(83, "\n                        ");
                form.OpenElement(84, "div");
                form.AddAttribute(85, "class", "custom-validation-message");
                form.AddAttribute(86, CssScope);
                form.OpenComponent<InputText>(87);
                // This is not an InputText parameter, so it passes through to the rendered input
                // as its HTML maxlength and limits typed input to 24 characters.
                form.AddComponentParameter(88, "maxlength", "24");
                // Unlike the name fields, the phone is locked only when the stored value is
                // neither null nor empty, so null leaves it editable.
                form.AddComponentParameter(89, "disabled", !string.IsNullOrEmpty(CurrentUser.PhoneNumber));
                form.AddComponentParameter(90, "class", "form-control  additional-input");
                form.AddComponentParameter(91, "id", "floatingLNames");
                form.AddComponentParameter(92, "placeholder", Localizer["Enter your phone number"]);
                form.AddComponentParameter(93, "Value", _viewModel.PhoneNumber);
                form.AddComponentParameter(94, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _viewModel.PhoneNumber = value; }));
                form.AddComponentParameter(95, "ValueExpression", (Expression<Func<string>>)(() => _viewModel.PhoneNumber));
                form.CloseComponent();
                form.AddMarkupContent(96, "\n                            ");
                form.OpenElement(97, "small");
                form.AddAttribute(98, CssScope);
                form.OpenComponent<ValidationMessage<string>>(99);
                form.AddComponentParameter(100, "For", (Expression<Func<string>>)(() => _viewModel.PhoneNumber));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();
                form.AddMarkupContent(101, "\n                        ");

                form.OpenElement(102, "div");
                form.AddAttribute(103, "class", "d-flex justify-content-center my-4");
                form.AddAttribute(104, CssScope);
                form.OpenElement(105, "button");
                // A submit-type button makes EditForm validate and call OnSubmit only if the model
                // is valid.
                form.AddAttribute(106, "type", "submit");
                form.AddAttribute(107, "class", "btn galrizo-btn-red main__text__color portal-btn submit-button mb-3");
                form.AddAttribute(108, CssScope);
                form.AddContent(109, Localizer["Submit"].Value);
                form.CloseElement();
                form.CloseElement();
                form.CloseElement();
            }
            // Closes the m-5 container and the outer column div, both opened before the user
            // check, so they close whether or not a user is present.
            form.CloseElement();
            form.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
