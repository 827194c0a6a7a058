/*
 * Renders the full details of one job from the JobViewModel parameter. The layout has a title row
 * with an Apply button, a recruiter panel that Apply shows or hides, a row of icon columns built
 * from JobInfoColumn, and the description. The only state is _isRecruiterHidden. Each Apply click
 * flips it, and the click event triggers a re-render that swaps the panel's CSS class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Job;

public partial class JobInfo : ComponentBase
{
    #region Properties

    [Inject]
    private IStringLocalizer<JobInfo> Localizer { get; set; } = default!;

    [Parameter]
    public ViewModels.Jobs.JobViewModel JobViewModel { get; set; } = default!;

    #endregion

    /// <summary>
    /// Starts true, so the recruiter panel is hidden until the first Apply click; a second click
    /// hides it again.
    /// </summary>
    private bool _isRecruiterHidden = true;

    private void HandleApplyClick()
    {
        // Runs from the Apply button's click callback, after which the component re-renders with
        // the new class.
        _isRecruiterHidden = !_isRecruiterHidden;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "job_info_container");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex");
        builder.OpenElement(6, "h5");
        builder.AddAttribute(7, "class", "me-5 mb-3");
        builder.AddContent(9, JobViewModel.Title);
        builder.CloseElement();
        builder.AddMarkupContent(10, " ");
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "col-sm d-flex align-items-center justify-content-end");
        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleApplyClick));
        builder.AddAttribute(16, "class", "btn btn-outline-danger main__text__color bg-danger");
        builder.AddContent(18, Localizer["Apply"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(19, " ");
        builder.OpenElement(20, "div");
        // The recruiter content is rendered in both states; only the class switches between
        // recruiter_info_hidden and "recruiter_info slideDown".
        builder.AddAttribute(21, "class", _isRecruiterHidden ? "recruiter_info_hidden" : "recruiter_info slideDown");
        builder.OpenElement(23, "p");
        builder.AddContent(25, Localizer["To apply for this job"]);
        builder.AddMarkupContent(26, " ");
        builder.OpenElement(27, "strong");
        builder.AddContent(29, Localizer["email your details to"]);
        builder.CloseElement();
        builder.AddMarkupContent(30, " ");
        builder.OpenElement(31, "a");
        builder.AddAttribute(32, "class", "recruiter_info_anchor");
        // The recruiter value serves both as the address of a mailto link and as the link's
        // visible text.
        builder.AddAttribute(33, "href", "mailto:" + JobViewModel.Recruiter);
        builder.AddContent(35, JobViewModel.Recruiter);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(36, " <hr class=\"line\"> ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "d-flex justify-content-between mx-3");

        // Each column gets an icon class and a ChildContent fragment. The fragment writes into its
        // own builder, which is why its sequence numbers (43, 48, 53, 58, 63) are separate from
        // the outer ones.
        builder.OpenComponent<JobInfoColumn>(40);
        builder.AddComponentParameter(41, "IconClass", "fas fa-building");
        builder.AddAttribute(42, "ChildContent", (RenderFragment)(content => content.AddContent(43, JobViewModel.Company)));
        builder.CloseComponent();
        builder.AddMarkupContent(44, " ");

        builder.OpenComponent<JobInfoColumn>(45);
        builder.AddComponentParameter(46, "IconClass", "fas fa-briefcase");
        builder.AddAttribute(47, "ChildContent", (RenderFragment)(content => content.AddContent(48, JobViewModel.Title)));
        builder.CloseComponent();
        builder.AddMarkupContent(49, " ");

        builder.OpenComponent<JobInfoColumn>(50);
        builder.AddComponentParameter(51, "IconClass", "fas fa-map-marker-alt");
        builder.AddAttribute(52, "ChildContent", (RenderFragment)(content => content.AddContent(53, JobViewModel.Location)));
        builder.CloseComponent();
        builder.AddMarkupContent(54, " ");

        builder.OpenComponent<JobInfoColumn>(55);
        builder.AddComponentParameter(56, "IconClass", "fas fa-file-alt");
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(content => content.AddContent(58, JobViewModel.JobType)));
        builder.CloseComponent();
        builder.AddMarkupContent(59, " ");

        builder.OpenComponent<JobInfoColumn>(60);
        builder.AddComponentParameter(61, "IconClass", "fas fa-calendar-alt");
        // Shows the day count followed by the localized "days ago" text, so 3 gives "3 days ago"
        // in English; this view has no cap at 30 days as JobsCard does.
        builder.AddAttribute(62, "ChildContent", (RenderFragment)(content =>
            content.AddContent(63, $"{JobViewModel.TimeSincePublished} {Localizer["days ago"]}")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(64, " ");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "mt-3 col-12");
        builder.OpenElement(68, "h6");
        builder.AddAttribute(69, "class", "c-description pb-2");
        // The localized heading and the colon are added as two text nodes in the same h6.
        builder.AddContent(71, Localizer["Company Description"]);
        builder.AddContent(72, ":");
        builder.CloseElement();
        builder.AddMarkupContent(73, " ");
        builder.OpenElement(74, "p");
        builder.AddAttribute(75, "class", "main__text__color job_description");
        // HtmlContent is a MarkupString, so AddContent adds it as markup and its formatting is
        // rendered as HTML.
        builder.AddContent(77, JobViewModel.HtmlContent);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
