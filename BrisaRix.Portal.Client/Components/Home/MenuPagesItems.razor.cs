/*
 * Renders three home-page menu cards for pathways, courses and profile as plain blocks, using
 * RenderTreeBuilder directly. OnInitialized fills static MenuPageItem fields with localized
 * captions, tooltips, image paths and links. BuildRenderTree hands three of them to RenderCard,
 * which wraps its frames in a region so its sequence numbers can restart at zero on each call.
 * Each element carries the scope attribute so this component's isolated CSS applies to it.
 */
using BrisaRix.Portal.Client.Interfaces;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

using System.Text.Json.Nodes;

using static Microsoft.AspNetCore.Components.Web.RenderMode;

namespace BrisaRix.Portal.Client.Components.Home;

public class MenuPagesItems : ComponentBase
{
    /// <summary>
    /// Emitted as a valueless attribute on each element so that style rules scoped to this
    /// component match them.
    /// </summary>
    private const string ScopeAttribute = "b-aqqtooomo0";

    [Inject]
    private IStringLocalizer<MenuPagesItems> Localizer { get; set; } = default!;
    [Inject]
    private IConfigurationSettingsProvider ConfigurationSettingsProvider { get; init; } = default!;

    /// <summary>
    /// Data for one card. Description becomes the anchor's title, Link and Target its href and
    /// target, and Image the img src.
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
    /// These fields are static, so all instances share them and show whatever the latest
    /// OnInitialized assigned.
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
    /// Blazor runs this before the first render, so the fields are populated by the time
    /// BuildRenderTree reads them. Each text value falls back to an empty string when the localizer
    /// or its result is null.
    /// </summary>
    protected override void OnInitialized()
    {
        // Path.Combine uses the platform's directory separator, so the src reads img/Pathways.png
        // where that separator is '/'.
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

        // The link comes from configuration, and target _blank opens it in a new browsing context.
        _community = new()
        {
            Name = Localizer?["Community"] ?? string.Empty,
            Image = Path.Combine("img", "Community.png"),
            Link = ConfigurationSettingsProvider.DiscordInvitationUrl,
            Target = "_blank",
            Description = Localizer?["Join thousands of people around the world"] ?? string.Empty
        };
    }

    /// <summary>
    /// Sequences 0 to 2 give each card's region a fixed, distinct position for diffing. There is no
    /// row or column wrapper, so the cards sit one after another.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        RenderCard(builder, 0, _pathways);
        RenderCard(builder, 1, _courses);
        RenderCard(builder, 2, _profile);
    }

    /// <summary>
    /// Builds one card as a spaced block containing an anchor. Clicking anywhere on the anchor
    /// follows Link, and its title shows the description as a tooltip over an image and a caption.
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
        // text-truncate keeps the caption on one line and ends an over-long localized name with an
        // ellipsis.
        builder.AddAttribute(21, "class", "text-center card-text text-truncate");
        builder.AddAttribute(22, ScopeAttribute);
        // AddContent writes the name as text, so markup characters in a translation are encoded
        // rather than rendered.
        builder.AddContent(23, item.Name);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseRegion();
    }
}
