namespace BrisaRix.Portal.Client.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
/// <summary>
/// Represents a component for recording.
/// </summary>
public class RecordingCard : ComponentBase
{
    /// <summary>
    /// Supplies the localized label of the watch button.
    /// </summary>
    [Inject]
    private IStringLocalizer<RecordingCard> Localizer { get; set; } = null!;

    /// <summary>
    /// Gets or sets the NavigationManager.
    /// </summary>
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Gets or sets the image source for the recording card.
    /// </summary>
    [Parameter]
    public string? ImageSrc { get; set; } = null!;

    /// <summary>
    /// Gets or sets the date of the event.
    /// </summary>
    [Parameter]
    public string Date { get; set; } = null!;

    /// <summary>
    /// Gets or sets the title of the recording.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = null!;

    /// <summary>
    /// Gets or sets the description of the recording.
    /// </summary>
    [Parameter]
    public string Description { get; set; } = null!;

    /// <summary>
    /// Gets or sets the recording ID.
    /// </summary>
    [Parameter]
    public string RecordingId { get; set; } = null!;

    /// <summary>
    /// Gets or sets the course ID.
    /// </summary>
    [Parameter]
    public string CourseId { get; set; } = null!;

    /// <summary>
    /// Builds the recordings page address from the card's parameters and navigates there.
    /// </summary>
    private void NavigateToRecording()
    {
        // Without a recording id the click does not navigate at all, though the card still
        // re-renders.
        if (RecordingId != null)
        {
            // The course id and title are escaped because titles can hold spaces, ampersands or
            // question marks that would otherwise split the query; for example "A & B" becomes
            // "A%20%26%20B". The course id has no null fallback, so a null one makes
            // EscapeDataString throw.
            string uriEscaped = Uri.EscapeDataString(CourseId);
            // A null title becomes an empty title parameter instead of failing.
            string titleEscaped = Uri.EscapeDataString(Title ?? string.Empty);
            NavigationManager.NavigateTo($"/recordings?recordingId={RecordingId}&courseId={uriEscaped}&title={titleEscaped}");
        }

        StateHasChanged();
    }

    /// <summary>
    /// Builds the clickable card of the recording.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        // The whole card sits inside the anchor, so a click anywhere on it navigates, not only on
        // the button text.
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create(this, NavigateToRecording));
        builder.OpenComponent<Card>(2);
        builder.AddComponentParameter(3, "ImageAlt", Title);
        builder.AddComponentParameter(4, "ImageSrc", ImageSrc);
        builder.AddComponentParameter(5, "Classes", "h-100 w-100 d-flex flex-column pb-0 primary__grey");
        builder.AddAttribute(6, "Body", (RenderFragment)(bodyBuilder =>
        {
            bodyBuilder.OpenElement(0, "div");
            bodyBuilder.AddAttribute(1, "class", "badge-date");
            bodyBuilder.AddMarkupContent(2, "<i class=\"fas fa-calendar-alt\"></i>");
            bodyBuilder.OpenElement(3, "span");
            bodyBuilder.AddAttribute(4, "class", "badge-text");
            bodyBuilder.AddContent(5, Date);
            bodyBuilder.CloseElement();
            bodyBuilder.CloseElement();

            bodyBuilder.OpenElement(6, "div");
            bodyBuilder.AddAttribute(7, "class", "card-content");
            bodyBuilder.OpenElement(8, "p");
            bodyBuilder.AddAttribute(9, "class", "card-title");
            bodyBuilder.AddContent(10, Title);
            bodyBuilder.CloseElement();
            bodyBuilder.OpenElement(11, "div");
            bodyBuilder.AddAttribute(12, "class", "card-description");
            bodyBuilder.OpenElement(13, "p");
            bodyBuilder.AddContent(14, Description);
            bodyBuilder.CloseElement();
            bodyBuilder.CloseElement();
            bodyBuilder.OpenElement(15, "div");
            bodyBuilder.AddAttribute(16, "class", "d-flex");
            bodyBuilder.OpenElement(17, "span");
            bodyBuilder.AddAttribute(18, "class", "btn btn-custom ms-auto");
            // The button is a plain span; the click is handled by the surrounding anchor.
            bodyBuilder.AddContent(19, Localizer["Watch Recording"].Value);
            bodyBuilder.CloseElement();
            bodyBuilder.CloseElement();
            bodyBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
