/*
 * Loads the signed-in company's profile when the page starts and lets the user switch between a
 * read-only section and an edit form by swapping CSS class strings. Saving sends the form values
 * in a PUT request, replaces the shown data with the response body, then calls the cascaded
 * RequestUserAction so an ancestor can refresh its user data. A chosen image is resized to PNG,
 * read into the form model's byte array and uploaded at once through a separate PUT, with no need
 * to press save.
 */
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Extensions;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.CompanyController;
using BrisaRix.Portal.Shared.Responses.UserController;
using Request = BrisaRix.Portal.Shared.Request;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using BrisaRix.Portal.Client.ViewModels.Company.Profile;
using BrisaRix.Portal.Shared.Routing;

namespace BrisaRix.Portal.Client.Pages.Company;

/// <summary>
/// Company Profile Page - Code Behind
/// </summary>
[Authorize(Roles = "Company")]
[Authorize]
[Layout(typeof(CompanyLayout))]
[Route("/company-profile")]
public partial class CompanyProfile
{
    [Inject]
    private IImageProvider ImageProvider { get; set; } = null!;
    
    [Inject]
    private HttpClient HttpClient { get; init; } = null!;
    
    [Inject] 
    private IStringLocalizer<CompanyProfile> Localizer { get; set; } = null!;
    
    [CascadingParameter] 
    public Action? RequestUserAction { get; set; }
    
    [CascadingParameter] 
    public ResponseOfGetUser? UserResponse { get; set; }
    
    [Parameter] public int? Id { get; set; }
    
    private ResponseOfGetCompany? CompanyProperties { get; set; }

    protected override async Task OnInitializedAsync()
    {   
        // GetFromJsonAsync throws on a non-success status code, so a failed load ends
        // initialization with an exception instead of leaving CompanyProperties null.
        ResponseOfGetCompany? companyProp = await HttpClient.GetFromJsonAsync<ResponseOfGetCompany>(ApiRouting.CompanyControllerRoutes.GetCompany());
        CompanyProperties = companyProp;
        StateHasChanged();
    }
    
    /// <summary>
    /// Show Form And Initialize Property
    /// </summary>
    public void ShowForm()
    {
        // Clearing the form's class and giving the section the hidden class shows the form and
        // hides the section. HideForm reverses both assignments.
        HiddenFormClass = string.Empty;
        HiddenSectionClass = HiddenClass;
        // The null-forgiving operator assumes the initial load has finished and returned a body.
        // The form starts as a copy of the current values, so cancelling edits does not change
        // CompanyProperties.
        _formModel = new CompanyProfileInformationViewModel
        {
            CompanyName = CompanyProperties!.CompanyName,
            FirstName = CompanyProperties.FirstName, 
            LastName = CompanyProperties.LastName,
            City = CompanyProperties.City,
            State = CompanyProperties.State,
            Street = CompanyProperties.Street,
            ZipCode = CompanyProperties.ZipCode,
            PhoneNumber = CompanyProperties.PhoneNumber,
            ProfileImage = CompanyProperties.ProfileImage,
            Website = CompanyProperties.Website,
            LinkedIn = CompanyProperties.LinkedIn
        };
        StateHasChanged();
    }
    
    /// <summary>
    /// Hide Form
    /// </summary>
    private void HideForm()
    {
        HiddenFormClass = HiddenClass;
        HiddenSectionClass = string.Empty;
        StateHasChanged();
    }
    
    /// <summary>
    /// Make Http Request To Update Profile
    /// </summary>
    private async Task OnProfileUpdateAsync()
    {
        // ProfileImage is taken from the loaded data, not the form, because image uploads go
        // through OnProfileImageUpdateAsync. A blank or whitespace Website or LinkedIn is sent as
        // an empty string, so "  " becomes "".
        Request.CompanyController.RequestOfUpdateCompany updateCompany = new()
        {
            CompanyName = _formModel.CompanyName,
            FirstName = _formModel.FirstName, 
            LastName = _formModel.LastName, 
            City = _formModel.City,
            State = _formModel.State,
            Street = _formModel.Street,
            ZipCode = _formModel.ZipCode,
            PhoneNumber = _formModel.PhoneNumber, 
            ProfileImage = CompanyProperties?.ProfileImage,
            Website = string.IsNullOrWhiteSpace(_formModel.Website) ? string.Empty : _formModel.Website,
            LinkedIn = string.IsNullOrWhiteSpace(_formModel.LinkedIn) ? string.Empty : _formModel.LinkedIn,
        };
        HttpResponseMessage? response = await HttpClient.PutAsJsonAsync(ApiRouting.CompanyControllerRoutes.UpdateCompanyInformation(), updateCompany);
        // The server's reply replaces the displayed data, so the section shows what was actually
        // stored.
        CompanyProperties = await response.Content.ReadFromJsonAsync<ResponseOfGetCompany>();
        // The null-conditional call makes this a no-op when no ancestor cascades the callback.
        RequestUserAction?.Invoke();
    }
    
    /// <summary>
    /// Update Section With New Value And Hide Form
    /// </summary>
    private async Task SaveSectionAsync()
    {
        // The update is awaited before the form hides, so the section reappears with the new
        // values.
        await OnProfileUpdateAsync();
        HideForm();
    }

    /// <summary>
    /// Get The Selected File
    /// </summary>
    private async Task GetFileAsync(InputFileChangeEventArgs e)
    {
        const string format = "image/png";
        // The image is scaled to fit within 500 by 500 pixels and converted to PNG before it is
        // read.
        IBrowserFile resizedImageFile = await e.File.RequestImageFileAsync(format, 500, 500);
        _formModel.ProfileImage = new byte[resizedImageFile.Size];
        // OpenReadStream throws if the stream exceeds 512000 bytes.
        await using Stream imageStream = resizedImageFile.OpenReadStream(512000);
        int totalRead = 0;
        // ReadAsync may return fewer bytes than asked for, so the loop keeps filling from the
        // current offset. A 40000-byte file read in chunks of 16384, 16384 and 7232 bytes ends
        // with totalRead at 40000. A zero-byte read means the stream ended early and stops the
        // loop.
        while (totalRead < _formModel.ProfileImage.Length)
        {
            int bytesRead = await imageStream.ReadAsync(_formModel.ProfileImage.AsMemory(totalRead));
            if (bytesRead == 0)
            {
                break;
            }
            totalRead += bytesRead;
        }
        await OnProfileImageUpdateAsync();
        // InvokeAsync runs the re-render on the renderer's synchronization context after the
        // awaited upload.
        await InvokeAsync(StateHasChanged);
    }
    
    /// <summary>
    /// Make Http Request To Update Profile Image
    /// </summary>
    private async Task OnProfileImageUpdateAsync()
    {
        Request.UserController.RequestOfUpdateImage profile = new() { ProfileImage = _formModel.ProfileImage };
        await HttpClient.PutAsJsonAsync(ApiRouting.UserControllerRoutes.PutProfileImage(), profile);
        RequestUserAction?.Invoke();
    }
}
