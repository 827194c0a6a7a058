/*
 * A Blazor page for company users that creates a job posting, or edits and deletes an existing one
 * chosen by the "id" query value. OnInitialized builds the breadcrumb trail. When an id is
 * present, OnParametersSetAsync loads the job, compares its CompanyId with the company returned by
 * the GetCompany route, fills the view model and splits the stored location into city, province
 * and country fields. Saving rejoins those fields and sends a PUT for an existing id or a POST
 * otherwise. Deletion runs through a confirmation dialog.
 */
using System.Net.Http.Json;

using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.Jobs.CompanyJobs;
using BrisaRix.Portal.Shared.Request.JobsController;
using BrisaRix.Portal.Shared.Responses.CompanyController;
using BrisaRix.Portal.Shared.Responses.JobsController;
using BrisaRix.Portal.Shared.Routing;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using BrisaRix.Portal.Shared.Enums;
using static BrisaRix.Portal.Shared.Routing.ApiRouting.CompanyControllerRoutes;
using static BrisaRix.Portal.Shared.Routing.ApiRouting.JobsControllerRoutes;

namespace BrisaRix.Portal.Client.Pages.Company.Jobs;

[Authorize(Roles = "Company")]
[Layout(typeof(Shared.Layouts.CompanyLayout))]
[Route("/manage-job")]
public partial class ManageJob : ComponentBase
{
    /// <summary>
    /// Null, zero or a negative value puts every method of the page in create mode.
    /// </summary>
    [SupplyParameterFromQuery(Name = "id")]
    [Parameter]
    public int? Id { get; set; }

    [Inject]
    private HttpClient HttpClient { get; init; }

    [Inject]
    private NavigationManager NavManager { get; init; }

    [Inject]
    private IStringLocalizer<ManageJob> Localizer { get; init; }

    private List<MenuBreadcrumbViewModel> _menuItems = new();

    private CompanyJobViewModel _companyJobViewModel = new();

    /// <summary>
    /// Holds the action the confirmation dialog runs; it is assigned only in ShowDeleteJobModal,
    /// right before the dialog opens.
    /// </summary>
    private Func<Task> _confirmJobRemovalAsync;
    private DialogBox _deleteModalRef;

    /// <summary>
    /// These three location parts are filled from the loaded job and rejoined by GetJoinedLocation
    /// before a save.
    /// </summary>
    private string _countryName;
    private string _provinceOrStateName;
    private string _cityOrTownName;

    protected override void OnInitialized()
    {
        _menuItems.Clear();

        // Navigation path
        _menuItems.Add(
            new((string)Localizer["Jobs"],
                ClientRouting.JobPostsRoute));

        // In edit mode the job title becomes the last breadcrumb instead, added in
        // OnParametersSetAsync once the job has loaded.
        if (Id is null or <= 0)
        {
            _menuItems.Add(new((string)Localizer["Create Job"]));
        }
    }

    protected override async Task OnParametersSetAsync()
    {
        if (Id is null or <= 0)
        {
            return; // Create New Job
        }

        if (_companyJobViewModel == null)
        {
            return;
        }

        HttpResponseMessage responseMessage = await HttpClient.GetAsync(ApiRouting.JobsControllerRoutes.ManageJob(Id.Value));

        if (!responseMessage.IsSuccessStatusCode)
        {
            Console.WriteLine(responseMessage.StatusCode);
            NavManager.NavigateTo(ClientRouting.JobPostsRoute);
            return;
        }

        ResponseOfGetJobs.Job? response = await responseMessage.Content.ReadFromJsonAsync<ResponseOfGetJobs.Job>();

        // A response equal to Job.Empty is handled like a missing job and sends the user back to
        // the list.
        if (response is null || response == ResponseOfGetJobs.Job.Empty)
        {
            NavManager.NavigateTo(ClientRouting.JobPostsRoute);
            return;
        }

        // If the company request yields null, Empty is used, so the ownership check below decides
        // against that object's Id.
        ResponseOfGetCompany company = await HttpClient.GetFromJsonAsync<ResponseOfGetCompany>(GetCompany())
            ?? ResponseOfGetCompany.Empty;

        // A job whose CompanyId differs from this company's Id is never shown; the user is sent
        // back to the job list.
        if (response.CompanyId != company.Id)
        {
            NavManager.NavigateTo(ClientRouting.JobPostsRoute);
            return;
        }

        _companyJobViewModel = new(response);

        if (!string.IsNullOrEmpty(response.Location))
        {
            // The split uses ", " exactly: "Toronto, Ontario, Canada" gives city "Toronto",
            // province "Ontario", country "Canada", while "Toronto,Ontario" stays one item and
            // lands wholly in the city field.
            string[] locationItems = response.Location.Split(", ");

            _cityOrTownName = locationItems[0];

            if (locationItems.Length > 1)
            {
                _provinceOrStateName = locationItems[1];
            }
            if (locationItems.Length > 2)
            {
                _countryName = locationItems[2];
            }
        }

        _menuItems.Add(new(_companyJobViewModel.Title));
    }

    private async Task SaveJobChangesAsync()
    {
        try
        {
            if (Id is not null and > 0)
            {
                await EditJobAsync();
            }
            else
            {
                await CreateJobAsync();
            }

            // Navigation happens only after a successful request; EnsureSuccessStatusCode throws
            // on an error status, the catch writes the message to the console, and the user stays
            // on the page.
            NavManager.NavigateTo(ClientRouting.JobPostsRoute);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    private async Task EditJobAsync()
    {
        // Rebuilding the location here means edits to the three separate fields reach the server.
        _companyJobViewModel.Location = GetJoinedLocation();

        RequestOfUpdateJob info = new()
        {
            Title = _companyJobViewModel.Title,
            TypeId = _companyJobViewModel.TypeId,
            Location = _companyJobViewModel.Location,
            Description = _companyJobViewModel.Description,
            StatusId = _companyJobViewModel.StatusId
        };

        var response = await HttpClient.PutAsJsonAsync(ApiRouting.JobsControllerRoutes.ManageJob(Id.Value), info);

        response.EnsureSuccessStatusCode();
    }

    private async Task CreateJobAsync()
    {
        _companyJobViewModel.Location = GetJoinedLocation();

        RequestOfCreateJob info = new()
        {
            Title = _companyJobViewModel.Title,
            TypeId = _companyJobViewModel.TypeId,
            Location = _companyJobViewModel.Location,
            Description = _companyJobViewModel.Description
        };

        // Unlike the edit request, creation sends no StatusId.
        var response = await HttpClient.PostAsJsonAsync(JobEndpointRoot(), info);

        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Joins the city/town, province/state, and country if they aren't null or empty
    /// </summary>
    /// <returns>A string of the joined parameters using the comma as a delimiter</returns>
    private string GetJoinedLocation()
    {
        // Example: city "Lyon", empty province and country "France" give "Lyon, France"; if all
        // three are empty the result is "".
        string[] parameters = [_cityOrTownName, _provinceOrStateName, _countryName];

        // Filter out null/empty strings
        var filteredParameters = parameters.Where(loc => !string.IsNullOrEmpty(loc));

        // Join with commas
        return string.Join(", ", filteredParameters);
    }

    private void ShowDeleteJobModal()
    {
        _confirmJobRemovalAsync = async () => await DeleteJobAsync();
        _deleteModalRef.Show();
    }

    private async Task DeleteJobAsync()
    {
        // The delete response status is not checked; the dialog closes and the page navigates away
        // whatever the server returns.
        await HttpClient.DeleteAsync(ApiRouting.JobsControllerRoutes.ManageJob(Id.Value));
        await _deleteModalRef.CloseAsync();
        NavManager.NavigateTo(ClientRouting.JobPostsRoute);
    }
}
