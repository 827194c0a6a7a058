/*
 * Renders the home page's menu cards as a Bootstrap carousel, built directly with
 * RenderTreeBuilder rather than Razor markup. OnInitialized fills static MenuPageItem fields with
 * localized captions, tooltips, image paths and links. BuildRenderTree then lays out two slides
 * and passes pairs of items down through RenderSlide, RenderColumn and RenderCard. Each helper
 * opens its own region, so it can number its frames from zero while the caller supplies a distinct
 * outer sequence. Every element, including the raw markup blocks, carries the scope attribute so
 * isolated CSS rules match it.
 */
using BrisaRix.Portal.Client.Interfaces;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Primitives;

using Radzen;

using System.Security.Claims;
using System.Text.Json.Nodes;

using static Microsoft.AspNetCore.Components.Web.RenderMode;

namespace BrisaRix.Portal.Client.Components.Home;

public class MenuPagesCarousel : ComponentBase
{
    /// <summary>
    /// Emitted as a valueless attribute on each built element. The markup strings in
    /// BuildRenderTree repeat the same literal, so changing one means changing the other.
    /// </summary>
    private const string ScopeAttribute = "b-12s8yqs72g";

    [Inject]
    private IStringLocalizer<MenuPagesCarousel> Localizer { get; set; } = default!;
    [Inject]
    private IConfigurationSettingsProvider ConfigurationSettingsProvider { get; init; } = default!;

    /// <summary>
    /// Data for one card. Name is the visible caption, Description becomes the anchor's hover
    /// title, Link and Target feed its href and target, and Image feeds the img src.
    /// </summary>
    private class MenuPageItem
    {
        internal string Name { get; set; } = string.Empty;
        internal string Image { get; set; } = string.Empty;
        internal string Link { get; set; } = string.Empty;
        internal string Target { get; set; } = string.Empty;
        internal string Description { get; set; } = string.Empty;
    }
    /// <summary>
    /// These fields are static, so every instance of the component shares them and sees whatever
    /// the most recent OnInitialized assigned. BuildRenderTree reads them and so relies on
    /// OnInitialized having run first, which Blazor does before the first render.
    /// </summary>
    private static MenuPageItem _pathways = new();

    private static MenuPageItem _bootcamps = new();

    private static MenuPageItem _courses = new();

    private static MenuPageItem _certifications = new();

    private static MenuPageItem _badges = new();

    private static MenuPageItem _jobs = new();

    private static MenuPageItem _profile = new();

    private static MenuPageItem _ctf = new();

    private static MenuPageItem _community = new();

    /// <summary>
    /// Replaces each shared item with a new object rather than mutating it. Each text value falls
    /// back to an empty string when the localizer or its result is null.
    /// </summary>
    protected override void OnInitialized()
    {
        // Path.Combine joins with the platform's directory separator, so where that separator is
        // '/' the src becomes img/Pathways.png. The browser resolves that relative path against
        // the page's base address.
        _pathways = new()
        {
            Name = Localizer?["Pathways"] ?? string.Empty,
            Image = Path.Combine("img", "Pathways.png"),
            Link = "/pathways",
            Target = "_self",
            Description = Localizer?["Explore the Cybersecurity Workforce"] ?? string.Empty
        };

        _bootcamps = new()
        {
            Name = Localizer?["Bootcamps"] ?? string.Empty,
            Image = Path.Combine("img", "Bootcamps.png"),
            Link = "/bootcamp",
            Target = "_self",
            Description = Localizer?["Start your training in Cybersecurity"] ?? string.Empty
        };

        _courses = new()
        {
            Name = Localizer?["Courses"] ?? string.Empty,
            Image = Path.Combine("img", "Courses.png"),
            Link = "/courses",
            Target = "_self",
            Description = Localizer?["Grow your skills"] ?? string.Empty
        };

        _certifications = new()
        {
            Name = Localizer?["Certifications"] ?? string.Empty,
            Image = Path.Combine("img", "Certifications.png"),
            Link = "/certifications",
            Target = "_self",
            Description = Localizer?["Get certified"] ?? string.Empty
        };

        _badges = new()
        {
            Name = Localizer?["Badges"] ?? string.Empty,
            Image = Path.Combine("img", "Badges.png"),
            Link = "/badges",
            Target = "_self",
            Description = Localizer?["Show your knowledge about cybersecurity"] ?? string.Empty
        };

        _jobs = new()
        {
            Name = Localizer?["Jobs"] ?? string.Empty,
            Image = Path.Combine("img", "Jobs.png"),
            Link = "/jobs",
            Target = "_self",
            Description = Localizer?["Join the next generation of professionals"] ?? string.Empty
        };

        _profile = new()
        {
            Name = Localizer?["Profile"] ?? string.Empty,
            Image = Path.Combine("img", "Profile.png"),
            Link = "/student-profile",
            Target = "_self",
            Description = Localizer?["Customize your account"] ?? string.Empty
        };

        // This link comes from configuration rather than a fixed route. Target _blank opens it in
        // a new browsing context, so the portal page stays open.
        _community = new()
        {
            Name = Localizer?["Community"] ?? string.Empty,
            Image = Path.Combine("img", "Community.png"),
            Link = ConfigurationSettingsProvider.DiscordInvitationUrl,
            Target = "_blank",
            Description = Localizer?["Join thousands of people around the world"] ?? string.Empty
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The controls and indicators locate the carousel through data-bs-target="#carousel", so
        // this id must match them.
        builder.AddAttribute(1, "id", "carousel");
        builder.AddAttribute(2, "class", "carousel slide");
        // With interval false, Bootstrap does not cycle the slides on its own; they change only
        // through the controls or the indicators.
        builder.AddAttribute(3, "data-bs-interval", "false");
        builder.AddAttribute(4, ScopeAttribute);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "carousel-inner");
        builder.AddAttribute(7, ScopeAttribute);

        // The first slide carries active so that it is the one shown initially. Slide one pairs
        // pathways with courses, and slide two pairs profile with community. Distinct sequences 8
        // and 9 let the diff tell the two regions apart.
        RenderSlide(builder, 8, "carousel-item active", _pathways, _courses);
        RenderSlide(builder, 9, "carousel-item", _profile, _community);

        builder.CloseElement();

        // The prev/next controls never change, so they go in as raw markup content with the scope
        // attribute typed in literally instead of being built frame by frame.
        builder.AddMarkupContent(10,
            "<button class=\"carousel-control-prev\" type=\"button\" data-bs-target=\"#carousel\" data-bs-slide=\"prev\" b-12s8yqs72g>" +
            "<span class=\"carousel-control-prev-icon\" aria-hidden=\"true\" b-12s8yqs72g></span>\n" +
            "        <span class=\"visually-hidden\" b-12s8yqs72g>Previous</span></button>\n    ");
        builder.AddMarkupContent(11,
            "<button class=\"carousel-control-next\" type=\"button\" data-bs-target=\"#carousel\" data-bs-slide=\"next\" b-12s8yqs72g>" +
            "<span class=\"carousel-control-next-icon\" aria-hidden=\"true\" b-12s8yqs72g></span>\n" +
            "        <span class=\"visually-hidden\" b-12s8yqs72g>Next</span></button>\n    ");
        // There is one indicator per slide: data-bs-slide-to 0 and 1 match the two RenderSlide
        // calls, and the first indicator is pre-marked active to match the active slide. Adding a
        // slide needs both another RenderSlide call and another indicator here.
        builder.AddMarkupContent(12,
            "<div class=\"carousel-indicators\" b-12s8yqs72g>" +
            "<button type=\"button\" data-bs-target=\"#carousel\" data-bs-slide-to=\"0\" aria-label=\"Slide 0\" class=\"active\" aria-current=\"true\" b-12s8yqs72g></button>\n" +
            "        <button type=\"button\" data-bs-target=\"#carousel\" data-bs-slide-to=\"1\" aria-label=\"Slide 1\" b-12s8yqs72g></button></div>");

        builder.CloseElement();
    }

    /// <summary>
    /// Emits one carousel item holding a row with two cards. The region gives its inner sequence
    /// numbers 0 to 7 their own scope, so the same literals are valid on each call as long as
    /// callers pass different outer sequences.
    /// </summary>
    private static void RenderSlide(RenderTreeBuilder builder, int sequence, string cssClass, MenuPageItem first, MenuPageItem second)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row");
        builder.AddAttribute(5, ScopeAttribute);

        RenderColumn(builder, 6, first);
        RenderColumn(builder, 7, second);

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps one card in a col-4 column. Two columns per slide fill eight of Bootstrap's twelve
    /// grid columns.
    /// </summary>
    private static void RenderColumn(RenderTreeBuilder builder, int sequence, MenuPageItem item)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-4");
        builder.AddAttribute(2, ScopeAttribute);
        RenderCard(builder, 3, item);
        builder.CloseElement();

        builder.CloseRegion();
    }

    /// <summary>
    /// The whole card is an anchor, so clicking anywhere on it follows Link. Its title carries the
    /// description as a tooltip, and the anchor holds an image above a one-line caption.
    /// </summary>
    private static void RenderCard(RenderTreeBuilder builder, int sequence, MenuPageItem item)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "my-2");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "a");
        builder.AddAttribute(4, "class", "card secondary__grey");
        builder.AddAttribute(5, "data-toggle", "tooltip");
        builder.AddAttribute(6, "data-placement", "top");
        builder.AddAttribute(7, "title", item.Description);
        builder.AddAttribute(8, "href", item.Link);
        builder.AddAttribute(9, "target", item.Target);
        builder.AddAttribute(10, ScopeAttribute);

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "card-img-top text-center pt-3");
        builder.AddAttribute(13, ScopeAttribute);
        builder.OpenElement(14, "img");
        builder.AddAttribute(15, "src", item.Image);
        builder.AddAttribute(16, ScopeAttribute);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "card-body text-center p-3");
        builder.AddAttribute(19, ScopeAttribute);
        builder.OpenElement(20, "p");
        // text-truncate keeps the caption on one line and clips a long localized name with an
        // ellipsis instead of wrapping it.
        builder.AddAttribute(21, "class", "text-center card-text text-truncate");
        builder.AddAttribute(22, ScopeAttribute);
        // AddContent writes the name as text, so markup characters in a translation are encoded
        // rather than interpreted.
        builder.AddContent(23, item.Name);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseRegion();
    }
}
