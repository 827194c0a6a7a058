/*
 * Renders a job summary card from the Job parameter, showing the photo, company, title, location,
 * job type and age of the posting. It also has a View Details button that navigates to the job's
 * own client route, built from its id. Ages over 30 days collapse into a fixed "+30" label.
 */
using BrisaRix.Portal.Client.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Job;

public partial class JobsCard : ComponentBase
{
    #region Properties & Parameters

    [Inject] private NavigationManager NavigationManager { get; init; } = default!;
    [Inject] private IStringLocalizer<JobsCard> Localizer { get; set; } = default!;

    [Parameter] public ViewModels.Jobs.JobViewModel Job { get; set; } = default!;


    #endregion


    #region Protected Methods

    /// <summary>
    /// Builds the target route from Job.Id through ClientRouting.JobById and navigates there; it is
    /// called from the button's click callback.
    /// </summary>
    private void RedirectToDetails()
    {
        NavigationManager.NavigateTo(ClientRouting.JobById(this.Job.Id));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-sm d-flex flex-column align-items-center rounded mb-4");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "w-100 rounded d-flex flex-column align-items-center pt-3 pb-3 secondary__grey");

        builder.OpenElement(6, "img");
        // The photo path is used as the image src exactly as given.
        builder.AddAttribute(7, "src", this.Job.PhotoPath);
        builder.AddAttribute(8, "class", "rounded-circle mb-4");
        builder.CloseElement();
        builder.AddMarkupContent(10, " ");

        builder.OpenElement(11, "span");
        builder.AddAttribute(12, "class", "text-truncate");
        builder.AddMarkupContent(14, "<i class=\"fas fa-building\"></i> ");
        builder.AddContent(15, this.Job.Company);
        builder.CloseElement();
        builder.AddMarkupContent(16, " ");

        builder.OpenElement(17, "span");
        builder.AddAttribute(18, "class", "text-truncate");
        builder.AddMarkupContent(20, "<i class=\"fas fa-briefcase mt-3\"></i> ");
        builder.AddContent(21, this.Job.Title);
        builder.CloseElement();
        builder.AddMarkupContent(22, " ");

        builder.OpenElement(23, "span");
        builder.AddAttribute(24, "class", "text-truncate");
        builder.AddMarkupContent(26, "<i class=\"fas fa-map-marker-alt mt-3\"></i> ");
        builder.AddContent(27, this.Job.Location);
        builder.CloseElement();
        builder.AddMarkupContent(28, " ");

        builder.OpenElement(29, "span");
        builder.AddAttribute(30, "class", "text-truncate");
        builder.AddMarkupContent(32, "<i class=\"fas fa-file-alt mt-3\"></i> ");
        builder.AddContent(33, this.Job.JobType);
        builder.CloseElement();

        // A posting 31 days old shows "+30" with text looked up under the key " days ago", which
        // has a leading space and is a separate key. Thirty days or fewer shows the number itself,
        // so 12 gives "12" followed by the "days ago" text.
        if (this.Job.TimeSincePublished > 30)
        {
            // The two branches use different sequence numbers, so switching branches replaces one
            // span with another instead of editing it in place.
            builder.OpenElement(34, "span");
            builder.AddAttribute(35, "class", "text-truncate");
            builder.AddMarkupContent(37, "<i class=\"fas fa-calendar-alt mt-3\"></i> +30 ");
            builder.AddContent(38, Localizer[" days ago"]);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(39, "span");
            builder.AddAttribute(40, "class", "text-truncate");
            builder.AddMarkupContent(42, "<i class=\"fas fa-calendar-alt mt-3\"></i> ");
            // The number, the space and the localized text are added as separate text nodes.
            builder.AddContent(43, this.Job.TimeSincePublished);
            builder.AddContent(44, " ");
            builder.AddContent(45, Localizer["days ago"]);
            builder.CloseElement();
        }

        builder.OpenElement(46, "button");
        builder.AddAttribute(47, "class", "btn btn-outline-danger main__text__color mt-3");
        // The lambda only calls RedirectToDetails; the click's MouseEventArgs are not used.
        builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RedirectToDetails()));
        builder.AddContent(50, Localizer["View Details"]);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    
    #endregion
}
