/*
 * Renders a fixed two-column promotional block for booking one-on-one sessions. The left column
 * holds an image, and the right column holds a localized headline, subtitle and description, plus
 * a button that scrolls the page to a pricing section. The component has no parameters or state,
 * so every render produces the same tree apart from the localized strings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
namespace BrisaRix.Portal.Client.Components.SupportSection;

/// <summary>
/// Represents a section for support features.
/// </summary>
public class SupportSection : ComponentBase
{
    /// <summary>
    /// Each key is the full English text. The localizer returns the matching translated value, or
    /// the key text itself when no translation is found.
    /// </summary>
    [Inject]
    protected IStringLocalizer<SupportSection> Localizer { get; set; } = null!;

    /// <summary>
    /// Builds the section that promotes one-on-one sessions.
    /// </summary>
    /// <param name="builder">The render tree builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row col-lg-12 col-md-12 col-sm-12 align-items-stretch");
        // Raw markup is inserted as one frame and is not diffed element by element, which suits
        // this image column because it never changes.
        builder.AddMarkupContent(2, "<div class=\"col-lg-6 col-md-6 col-sm-12\"><img src=\"./img/support-section.png\" alt=\"Support Northwind\" class=\"img-fluid left-image\"></div>");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-lg-6 col-md-6 col-sm-12 common-text mt-4");

        builder.OpenElement(5, "p");
        builder.AddAttribute(6, "class", "top-message");
        builder.AddContent(7, Localizer["EXCLUSIVE FOR PREMIUM USERS"].Value);
        builder.CloseElement();

        builder.OpenElement(8, "p");
        builder.AddAttribute(9, "class", "support-title");
        builder.AddContent(10, Localizer["Book 1:1 Sessions"].Value);
        builder.CloseElement();

        builder.OpenElement(11, "p");
        builder.AddAttribute(12, "class", "support-subtitle");
        builder.AddContent(13, Localizer["Personalized Guidance for Your Cybersecurity Career"].Value);
        builder.CloseElement();

        builder.OpenElement(14, "p");
        builder.AddAttribute(15, "class", "support-description");
        builder.AddContent(16, Localizer["Unlock your potential with a personalized 30-minute session with a cybersecurity expert. This one-on-one Call provides tailored advice and answers to your most pressing questions, helping you navigate your career path with confidence. Our industry-leading experts offer valuable insights and practical strategies to enhance your skills and knowledge. Scheduling is easy: pick a time that works for you and come prepared with your questions. Accelerate your learning and career growth by booking your session today!"].Value);
        builder.CloseElement();

        builder.OpenElement(17, "button");
        builder.AddAttribute(18, "class", "btn btn-link book-call-btn");
        // This is a plain string rather than an EventCallback, so Blazor writes it into the HTML
        // as an inline browser script. It needs an element with id pricing_section somewhere on
        // the page; without one, getElementById returns null and the click throws in the browser.
        builder.AddAttribute(19, "onclick", "document.getElementById('pricing_section').scrollIntoView({behavior:'smooth'})");
        builder.AddContent(20, Localizer["Book Your Session"].Value);
        builder.CloseElement();

        // Closes the right column and then the outer row, mirroring the two elements opened above.
        builder.CloseElement();
        builder.CloseElement();
    }
}
