/*
 * Shows a member's general profile information with a read-only section and an edit form, and
 * switches between them by moving the "d-none" class from one to the other. When UserSubject is
 * empty it shows the cascaded current user. Otherwise it fetches that member from the API and
 * keeps the result in UserProperties. Saving PUTs the form model, asks the parent to reload the
 * user, and then rebuilds the view model from UserProperties.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.ViewModels.Profile;
using BrisaRix.Portal.Shared.Request.UserController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;

namespace BrisaRix.Portal.Client.Components.Profile;

public partial class GeneralInformation : ComponentBase
{
    /// <summary>
    /// The form starts hidden and the section starts visible. ShowForm and HideForm always swap
    /// both classes together, so exactly one of the two is visible.
    /// </summary>
    private const string HiddenClass = "d-none";
    public string HiddenFormClass { get; set; } = HiddenClass;
    public string HiddenSectionClass { get; set; } = string.Empty;
    private ProfileInformationViewModel _viewModel = new();
    private ProfileInformationViewModel _formModel = new();
    public RequestOfUpdateProperties _requestOfUpdateProperties = new();

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;
    [Inject]
    private IStringLocalizer<GeneralInformation> Localizer { get; set; } = null!;
    [Parameter]
    public string UserSubject { get; set; }
    [CascadingParameter]
    private ResponseOfGetUser UserProperties { get; set; }
    [CascadingParameter]
    public Action RequestUserAction { get; set; } = null!;

    /// <summary>
    /// An empty UserSubject means the viewer is looking at their own profile, so the message
    /// invites them to add information instead of reporting that none exists.
    /// </summary>
    private string EmptyMessage =>
        string.IsNullOrEmpty(UserSubject)
            ? Localizer["You haven't added any general information yet."]
            : Localizer["No information available in this section."];

    private static string? LinkHref(string? url) =>
        Uri.TryCreate(url?.Trim(), UriKind.Absolute, out var uri) &&
        (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            ? uri.AbsoluteUri
            : null;

    /// <summary>
    /// This is true when UserProperties is null or all five link fields are null or whitespace. A
    /// single filled link makes it false.
    /// </summary>
    private bool AreUserLinksNullOrEmpty =>
        string.IsNullOrWhiteSpace(UserProperties?.Twitter) &&
        string.IsNullOrWhiteSpace(UserProperties?.GitHub) &&
        string.IsNullOrWhiteSpace(UserProperties?.LinkedIn) &&
        string.IsNullOrWhiteSpace(UserProperties?.Instagram) &&
        string.IsNullOrWhiteSpace(UserProperties?.Website);
    
    protected override async Task OnParametersSetAsync()
    {
        try
        {
            if (string.IsNullOrEmpty(UserSubject))
            {
                if (UserProperties is not null)
                {
                    _viewModel = new ProfileInformationViewModel(UserProperties);
                }
            }
            else
            {
                var response = await HttpClient.GetAsync(ApiRouting.UserControllerRoutes.GetStudent(UserSubject));
                if (!response.IsSuccessStatusCode)
                {
                    Console.WriteLine(response.StatusCode.ToString());
                    // On a failed status the view model is cleared so no earlier member's
                    // information remains visible.
                    _viewModel = new();
                    return;
                }

                var userProperties = JsonConvert.DeserializeObject<ResponseOfGetUser>(await response.Content.ReadAsStringAsync());

                // If the body deserializes to null, the previously shown view model stays in
                // place.
                if (userProperties is null) return;
                // Storing the fetched user in the cascaded property lets ShowForm and HideForm
                // build their models from this member instead of the cascaded one.
                UserProperties = userProperties;
                _viewModel = new ProfileInformationViewModel(UserProperties);
            }
        }
        catch (Exception e)
        {
            // Network or parse exceptions are only logged, and the view model keeps its previous
            // contents.
            Console.WriteLine(e.Message);
        }
    }

    public void ShowForm()
    {
        HiddenFormClass = string.Empty;
        HiddenSectionClass = HiddenClass;
        // The form edits a fresh copy, so cancelled edits never reach _viewModel.
        // ResponseOfGetUser.Empty covers the case where no user has loaded yet.
        _formModel = new ProfileInformationViewModel(UserProperties ?? ResponseOfGetUser.Empty);
        StateHasChanged();
    }

    private void HideForm()
    {
        HiddenFormClass = HiddenClass;
        HiddenSectionClass = string.Empty;
        _viewModel = new ProfileInformationViewModel(UserProperties ?? ResponseOfGetUser.Empty);
        StateHasChanged();
    }

    private void UpdateSection()
    {
        // Copies the current links into the shared request object before opening the form.
        _requestOfUpdateProperties.Twitter = UserProperties?.Twitter;
        _requestOfUpdateProperties.GitHub = UserProperties?.GitHub;
        _requestOfUpdateProperties.LinkedIn = UserProperties?.LinkedIn;
        _requestOfUpdateProperties.Instagram = UserProperties?.Instagram;
        _requestOfUpdateProperties.Website = UserProperties?.Website;

        ShowForm();
    }

    private async Task OnProfileUpdateAsync()
    {
        // Whitespace-only link fields are sent as null, while all other fields pass through
        // unchanged.
        var requestBody = new RequestOfUpdateProperties
        {
            Sub = _formModel.Sub,
            FirstNames = _formModel.FirstNames,
            LastNames = _formModel.LastNames,
            GitHub = string.IsNullOrWhiteSpace(_formModel.GitHub) ? null : _formModel.GitHub,
            Instagram = string.IsNullOrWhiteSpace(_formModel.Instagram) ? null : _formModel.Instagram,
            Twitter = string.IsNullOrWhiteSpace(_formModel.Twitter) ? null : _formModel.Twitter,
            Website = string.IsNullOrWhiteSpace(_formModel.Website) ? null : _formModel.Website,
            LinkedIn = string.IsNullOrWhiteSpace(_formModel.LinkedIn) ? null : _formModel.LinkedIn,
            PhoneNumber = _formModel.PhoneNumber,
            ProfileImage = _formModel.ProfileImage,
            Username = _formModel.Username
        };

        var response = await HttpClient.PutAsJsonAsync(ApiRouting.UserControllerRoutes.PutProfileProperties(), requestBody);
        // A non-success status throws here, so RequestUserAction runs only after an accepted
        // update. SaveSectionAsync catches the exception.
        response.EnsureSuccessStatusCode();
        // Asks the parent to reload the user once the server has accepted the update.
        RequestUserAction?.Invoke();
    }

    private async Task SaveSectionAsync()
    {
        try
        {
            await OnProfileUpdateAsync();
        }
        catch (Exception e)
        {
            // A rejected update keeps the form open with the user's edits.
            Console.WriteLine(e.Message);
            return;
        }
        // This is reached only after a successful save. It rebuilds the section from
        // UserProperties as it stands at this moment.
        HideForm();
    }
}
