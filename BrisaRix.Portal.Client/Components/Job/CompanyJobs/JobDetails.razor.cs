/*
 * Renders one company job as a card with its title, company name, job type, location, a
 * description link, and Edit and Publish/Unpublish buttons. The company name comes from a single
 * GET made at initialization; everything else comes from the Job parameter. The link opens a
 * Radzen tooltip anchored to the anchor element captured during render. Edit navigates to the
 * manage-job route with the job id. The status button sends a PUT that flips the status and
 * replaces Job with the server's copy, so the card re-renders from it.
 */
using Microsoft.Extensions.Localization;
using Radzen;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.JobsController;
using BrisaRix.Portal.Shared.Responses.CompanyController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BrisaRix.Portal.Client.ViewModels.Jobs.CompanyJobs;
using BrisaRix.Portal.Shared.Responses.JobsController;

namespace BrisaRix.Portal.Client.Components.Job.CompanyJobs;

public partial class JobDetails : ComponentBase
{
    #region Properties

    /// <summary>
    /// Set by the element reference capture on the description link during render; ShowTooltip
    /// anchors the tooltip to it, so it is only usable once the card has rendered.
    /// </summary>
    private ElementReference _aTagRef;

    [Inject] private HttpClient HttpClient { get; init; } = default!;

    [Inject] private IStringLocalizer<JobDetails> Localizer { get; init; } = default!;

    [Inject] private TooltipService TooltipService { get; set; } = default!;

    [Inject] private NavigationManager NavManager { get; init; } = default!;

    [Parameter] public CompanyJobViewModel Job { get; set; } = default!;

    /// <summary>
    /// Starts as Empty so the card can render before the company request completes, and stays Empty
    /// if the request fails or returns null.
    /// </summary>
    private ResponseOfGetCompany Company { get; set; } = ResponseOfGetCompany.Empty;

    /// <summary>
    /// Status 1 counts as published: StatusId 1 shows "Unpublish" and any other value shows
    /// "Publish". The same test picks the button style here and the next status in
    /// UpdateJobStatusAsync.
    /// </summary>
    private string PublishButtonText => this.Job.StatusId == 1 ? Localizer["Unpublish"] : Localizer["Publish"];

    #endregion
    
    #region Protected Methods

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // The first render happens while this call is awaited, so it shows the empty company
            // name; Blazor renders again when the method finishes. Errors are only written to the
            // console.
            ResponseOfGetCompany? company = await HttpClient.GetFromJsonAsync<ResponseOfGetCompany>(
                ApiRouting.CompanyControllerRoutes.GetCompany());
            Company = company ?? ResponseOfGetCompany.Empty;
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column justify-content-between primary__grey p-3 m-2 job_card");

        builder.OpenElement(3, "h6");
        builder.AddContent(5, this.Job.Title);
        builder.CloseElement();
        builder.AddMarkupContent(6, " ");

        builder.OpenElement(7, "label");
        builder.AddAttribute(8, "class", "my-2");
        builder.AddContent(10, Company.CompanyName);
        builder.CloseElement();
        builder.AddMarkupContent(11, " ");

        builder.OpenElement(12, "label");
        builder.AddAttribute(13, "class", "mb-2 job_type");
        // Subtracts one from TypeId before looking up the JobTypes member name, so TypeId 1 shows
        // the member whose value is 0; if no member has that value, GetName returns null and the
        // label stays empty.
        builder.AddContent(15, Enum.GetName(typeof(JobTypes), this.Job.TypeId - 1));
        builder.CloseElement();
        builder.AddMarkupContent(16, " ");

        builder.OpenElement(17, "label");
        builder.AddAttribute(18, "class", "mb-2");
        builder.AddContent(20, this.Job.Location);
        builder.CloseElement();
        builder.AddMarkupContent(21, " ");

        builder.OpenElement(22, "div");
        builder.OpenElement(24, "a");
        builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowTooltip));
        builder.AddElementReferenceCapture(27, reference => _aTagRef = reference);
        builder.AddContent(28, Localizer["See Description"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(29, " ");

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "d-flex justify-content-end w-100 mt-4");
        builder.OpenElement(33, "button");
        builder.AddAttribute(34, "class", "btn galrizo-btn-outline-red text-white");
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EditJob));
        builder.AddMarkupContent(37, "<i class=\"fas fa-edit\"></i> ");
        builder.AddContent(38, Localizer["Edit"]);
        builder.CloseElement();
        builder.AddMarkupContent(39, " ");
        builder.OpenElement(40, "button");
        builder.AddAttribute(41, "class", $"btn {(this.Job.StatusId == 1 ? "galrizo-btn-outline-red" : "galrizo-btn-red")} ms-2 text-white");
        builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateJobStatusAsync));
        builder.AddMarkupContent(44, "<i class=\"fas fa-globe\"></i> ");
        builder.AddContent(45, PublishButtonText);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    #endregion

    #region Private Methods

    private void ShowTooltip()
    {
        // Shows the description to the right of the link for 5000 ms; the style clamps it to four
        // lines at most 500px wide and hides the rest.
        TooltipService.OpenOnTheRight(_aTagRef, Job.Description,
            new TooltipOptions()
            {
                Duration = 5000,
                Style =
                    "border: 2px #073479 solid; background-color: rgba(0, 0, 0, 0.8); white-space: normal; display: -webkit-box; -webkit-line-clamp: 4; -webkit-box-orient: vertical; overflow: hidden; max-width: 500px;"
            });
    }

    private void EditJob()
    {
        // The job id becomes the "id" query parameter, so Id 7 gives the ManageJob route with
        // ?id=7 appended.
        var jobIdQueryParameters = new Dictionary<string, object>()
        {
            { "id", Job.Id }
        };
        string uri = NavManager.GetUriWithQueryParameters(ClientRouting.ManageJob, jobIdQueryParameters);
        NavManager.NavigateTo(uri);
    }

    private async Task UpdateJobStatusAsync()
    {
        try
        {
            // Flips the status: 1 becomes 2, and any other value becomes 1.
            var requestOfUpdateJob = new RequestOfUpdateJob
            {
                StatusId = Job.StatusId == 1
                    ? 2
                    : 1
            };

            var response = await HttpClient.PutAsJsonAsync(
                ApiRouting.JobsControllerRoutes.UpdateStatus(Job.Id),
                requestOfUpdateJob);
            // Throws on a non-success status, so the catch below logs the message and Job keeps
            // its old value.
            response.EnsureSuccessStatusCode();

            // A null body falls back to Job.Empty, which then replaces the card's job.
            var job =
                await response.Content.ReadFromJsonAsync<ResponseOfGetJobs.Job>() ?? ResponseOfGetJobs.Job.Empty;

            Job = new CompanyJobViewModel(job);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    #endregion
}
