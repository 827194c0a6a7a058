/*
 * Renders one bootcamp's page from the SingleProgramResponse and MenuItems inherited from
 * ProgramPageBase, behind an authorization check. OnInitialized replaces the breadcrumb with
 * localized entries. BuildRenderTree routes through AuthorizeView to RenderAuthorized, which lays
 * out the banner, an overview box, two stat cards and a link to the bootcamp's external URL. Until
 * the response differs from ResponseOfGetSingleProgram.Empty, RenderOverview draws skeleton bars
 * instead of text, and AddSkeleton emits each bar from a base sequence number.
 */
using System;
using System.Collections.Generic;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.Programs;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student.Bootcamps;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/bootcamp/{programUuid}")]
public class SingleBootcamp : ProgramPageBase
{
    [Inject]
    private IStringLocalizer<SingleBootcamp> Localizer { get; set; } = default!;

    protected override void OnInitialized()
    {
        // Clearing first discards the unlocalized default entries set by the MenuItems
        // initializer, leaving the two localized items.
        MenuItems.Clear();
        MenuItems.Add(new MenuBreadcrumbViewModel(Localizer["Learn"], null));
        MenuItems.Add(new MenuBreadcrumbViewModel(Localizer["Bootcamps"], "/bootcamp"));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(_ => RenderAuthorized));
        builder.AddAttribute(2, "NotAuthorized", (RenderFragment<AuthenticationState>)(_ => RenderNotAuthorized));
        builder.CloseComponent();
    }

    private void RenderAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row mb-3");

        builder.OpenComponent<MenuBreadcrumb>(12);
        builder.AddComponentParameter(13, "MenuItems", MenuItems.ToArray());
        builder.CloseComponent();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "col-lg-8 mb-2");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "row mb-4");
        // The banner is chosen by its URL rather than by the Empty check, so a loaded program
        // without a banner URL also keeps the 60vh skeleton.
        if (string.IsNullOrEmpty(SingleProgramResponse.BannerImageUrl))
        {
            builder.OpenComponent<SkeletonFigure>(18);
            builder.AddComponentParameter(19, "HeightCss", "60vh");
            builder.AddComponentParameter(20, "WidthCss", "100%");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(21, "img");
            // UsePlaceholder is inherited and is invoked when the browser fails to load the banner
            // image.
            builder.AddAttribute(22, "onerror", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.ErrorEventArgs>(this, UsePlaceholder));
            builder.AddAttribute(23, "src", SingleProgramResponse.BannerImageUrl);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "row");
        builder.OpenComponent<MainContainer>(26);
        builder.AddAttribute(27, "ChildContent", (RenderFragment)RenderOverview);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "row");

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "col");
        builder.OpenComponent<StatCard>(32);
        // The label appends the current year from the clock where the component runs, giving text
        // like "Positions to open in" followed by that year.
        builder.AddComponentParameter(33, "Label", $"{Localizer["Positions to open in"]} {DateTime.Now.Year}");
        builder.AddComponentParameter(34, "Value", SingleProgramResponse.PositionsToOpen);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "col");
        builder.OpenComponent<StatCard>(37);
        builder.AddComponentParameter(38, "Label", Localizer["Filled positions"].Value);
        builder.AddComponentParameter(39, "Value", SingleProgramResponse.FilledPositionsPercent);
        builder.AddComponentParameter(40, "IsPercentage", true);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "col-lg-4");
        builder.OpenElement(43, "a");
        builder.AddAttribute(44, "class", "btn btn-outline-danger text-white portal-btn");
        builder.AddAttribute(45, "target", "_blank");
        // Opens the program's external URL in a new tab via target _blank.
        builder.AddAttribute(46, "href", SingleProgramResponse.ProgramUrl);
        builder.AddAttribute(47, "style", "height: 3rem");
        builder.AddContent(48, Localizer["Visit Bootcamp"].Value);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderOverview(RenderTreeBuilder builder)
    {
        // Only the exact Empty instance counts as not loaded; a real response with blank fields
        // renders the heading and an empty paragraph.
        if (ReferenceEquals(SingleProgramResponse, ResponseOfGetSingleProgram.Empty))
        {
            // Sequence bases 60 and 70 stay below the 80–83 range used by the real content, so the
            // two branches never share numbers.
            AddSkeleton(builder, 60, "1.25rem", "45%", "mb-2");
            AddSkeleton(builder, 70, ".9rem", "95%", "mb-1");
            AddSkeleton(builder, 70, ".9rem", "90%", "mb-1");
            AddSkeleton(builder, 70, ".9rem", "100%", "mb-1");
            AddSkeleton(builder, 70, ".9rem", "70%", "mb-1");
            return;
        }

        builder.OpenElement(80, "h3");
        // The indexer with an argument formats the localized string with the program title as its
        // first placeholder.
        builder.AddContent(81, Localizer["What does it do", SingleProgramResponse.Title].Value);
        builder.CloseElement();

        builder.OpenElement(82, "p");
        builder.AddContent(83, SingleProgramResponse.Overview);
        builder.CloseElement();
    }

    /// <summary>
    /// Uses four consecutive sequence numbers from the base: with 70 it emits 70 for the
    /// SkeletonFigure and 71, 72, 73 for HeightCss, WidthCss and AdditionalClasses; the four body
    /// lines all pass 70.
    /// </summary>
    private static void AddSkeleton(RenderTreeBuilder builder, int sequence, string height, string width, string classes)
    {
        builder.OpenComponent<SkeletonFigure>(sequence);
        builder.AddComponentParameter(sequence + 1, "HeightCss", height);
        builder.AddComponentParameter(sequence + 2, "WidthCss", width);
        builder.AddComponentParameter(sequence + 3, "AdditionalClasses", classes);
        builder.CloseComponent();
    }

    private void RenderNotAuthorized(RenderTreeBuilder builder)
    {
        builder.OpenElement(90, "h5");
        builder.AddAttribute(91, "class", "text-white");
        builder.AddContent(92, Localizer["Login to see this page"].Value);
        builder.CloseElement();
    }
    
    /// <summary>
    /// These unlocalized defaults apply only until OnInitialized clears and refills the list;
    /// init-only still allows the Clear and Add calls because they change the list, not the
    /// property.
    /// </summary>
    protected override List<MenuBreadcrumbViewModel> MenuItems { get; init; } 
        = new()
        {
            new("Learn", null),
            new("Bootcamps", "/bootcamp")
        };
}
