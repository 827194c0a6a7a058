/*
 * Loads a set of certifications from the portal API and lets the viewer add one or queue existing
 * ones for removal, keeping the changes in two pending lists until submit. GetCertificationsAsync
 * picks the route from UserId. Create and edit submissions post or delete through HttpClient, then
 * empty both pending lists and reload. Entering edit mode copies the loaded certifications into
 * the to-set list, so a deletion can move an item from that list into the to-unset list.
 * SetVisibleState switches among the listing, the create form and the edit form.
 */
using BrisaRix.Portal.Shared.Request.CertificationsController;
using BrisaRix.Portal.Shared.Responses.CertificationsController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.ViewModels.Profile;

namespace BrisaRix.Portal.Client.Components.Profile;

public partial class CertificationSection : ComponentBase
{
    [Parameter] public string CertificationName { get; set; } = string.Empty;
    [Parameter] public ResponseOfGetCertifications ResponseOfGetCertifications { get; set; } = ResponseOfGetCertifications.Empty;
    
    [Inject] private HttpClient HttpClient { get; init; } = null!;
    [Inject] private IStringLocalizer<CertificationSection> Localizer { get; set; } = null!;
    [Parameter]
    public int? UserId { get; set; }

    public string HiddenFormClass { get; set; } = "d-none";
    public string CertificationListingVisibilityClass { get; set; } = string.Empty;
    private List<RequestOfCertifications> _certificationsToBeSetted = new();
    private List<RequestOfCertifications> _certificationsToBeUnsetted = new();
    private const string HiddenClass = "d-none";
    private bool _showCreateForm = false;
    private bool _showEditForm = false;
    private ProfileCertificationSectionViewModel _certificationViewModel = new();
    private bool _showCertListing = true;
    /// <summary>
    /// A null UserId means the viewer's own certifications are shown, so the message speaks to them
    /// directly; otherwise a neutral message is used.
    /// </summary>
    private string EmptyMessage => UserId == null ? Localizer["You haven't added any Certification just yet."] : Localizer["No information available in this section."];

    private enum States
    {
        List,
        Create,
        Edit,
    }

    protected override async Task OnInitializedAsync()
    {
        await GetCertificationsAsync();
    }
    public async Task GetCertificationsAsync()
    {
        // A null UserId selects the route without an id; any other value selects the student route
        // for that id.
        string endpoint = UserId == null ? ApiRouting.CertificationControllerRoutes.GetCertification() : ApiRouting.CertificationControllerRoutes.GetStudentCertifications((int)UserId);

        // A null JSON result falls back to Empty, so later reads of the lists do not start from a
        // null response.
        ResponseOfGetCertifications = await HttpClient.GetFromJsonAsync<ResponseOfGetCertifications>(endpoint) ?? ResponseOfGetCertifications.Empty;
    }
        
    private void SetSelectedCertInViewModel(object value)
    {
        // The value is cast to int, so a non-int value throws InvalidCastException; an id absent
        // from AllCertifications throws ApplicationException.
        var selectedCertification = ResponseOfGetCertifications.AllCertifications.FirstOrDefault(certification => certification.Id == (int)value)
                                    ?? throw new ApplicationException("certification not available");
        _certificationViewModel.Name = selectedCertification.Name;
        _certificationViewModel.Id = selectedCertification.Id;
    }
        
    private async Task CreateCertificationAsync()
    {
        SetVisibleState(States.List);
        var certifications = new RequestOfCertifications(_certificationViewModel.Id, _certificationViewModel.Name, _certificationViewModel.Number);
        // An item is queued only if no pending item has the same Id, so repeated submits do not
        // duplicate it.
        if(SearchIfRepeated(certifications.Id) == null)
        {
            _certificationsToBeSetted.Add(certifications);
        }
        // Only pending items whose Id is not already in CertificationsList are posted; with
        // pending ids 3 and 5 and id 3 already saved, only 5 is sent.
        var toSend = ResponseOfGetCertifications.CertificationsList == null 
            ? _certificationsToBeSetted 
            : _certificationsToBeSetted.Where(certifications => ResponseOfGetCertifications.CertificationsList.All(userCertification => userCertification.Id != certifications.Id));
        // The response status is not read; the pending lists are emptied and the data reloaded
        // either way.
        await HttpClient.PostAsJsonAsync(ApiRouting.CertificationControllerRoutes.SetCertifications(), toSend);
        CleanCertifications();
        await GetCertificationsAsync();
        _certificationViewModel = new();
    }

    private async Task EditCertificationSubmitAsync() 
    {
        SetVisibleState(States.List);
        // One delete request per queued item runs concurrently, and the method continues only
        // after all of them complete.
        await Parallel.ForEachAsync(_certificationsToBeUnsetted, async (item, _) =>
        {
            await HttpClient.DeleteAsync(ApiRouting.CertificationControllerRoutes.UnSetCertifications(item.Id));
        });  
        CleanCertifications();
        await GetCertificationsAsync();
        _certificationViewModel = new();
    }

    private void EditCertifications()
    {
        SetVisibleState(States.Edit);
        if(ResponseOfGetCertifications.CertificationsList.Any())
        {
            foreach (ResponseOfGetCertifications.Certification certification in ResponseOfGetCertifications.CertificationsList)
            {
                // Seeding the to-set list here is what lets DeleteCertificationAsync find a loaded
                // certification by id.
                _certificationsToBeSetted.Add(new RequestOfCertifications(certification.Id, certification.Name, certification.CertificationNumber));
            }
        }
    }

    /// <summary>
    /// Runs synchronously and sends no request; it only moves a matching pending item into the
    /// to-unset list, and an id that is not pending is ignored.
    /// </summary>
    private void DeleteCertificationAsync(int certificationId)
    {
        var itemToRemove = SearchIfRepeated(certificationId);

        if(itemToRemove != null)
        {
            _certificationsToBeSetted.Remove(itemToRemove); 
            _certificationsToBeUnsetted.Add(itemToRemove);        
        }
    }

    /// <summary>
    /// Returns the first pending item with the given Id, or null when there is none.
    /// </summary>
    private RequestOfCertifications SearchIfRepeated(int certificationId)
    {
        return _certificationsToBeSetted.Find(certification => certification.Id == certificationId);
    }

    private void OnCancel()
    {
        CleanCertifications();
        SetVisibleState(States.List);
    }

    private void CleanCertifications()
    {
        // New lists are assigned rather than cleared, and StateHasChanged asks Blazor to re-render
        // with the emptied state.
        _certificationsToBeSetted = new();
        _certificationsToBeUnsetted = new();
        StateHasChanged();
    }

    private void SetVisibleState(States visibleState)
    {
        // The tuple switch sets all three flags so that exactly one is true; a value outside the
        // enum throws.
        _showCertListing = _showCreateForm = _showEditForm = false;
        (_showCertListing, _showCreateForm, _showEditForm) = visibleState switch
        {
            States.List => (true, false, false),
            States.Create => (false, true, false),
            States.Edit => (false, false, true),
            _ => throw new InvalidOperationException("Cannot set state")
        };
    }
}
