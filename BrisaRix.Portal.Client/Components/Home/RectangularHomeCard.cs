/*
 * Renders a card with a type pill, a title and a description into which Name is inserted at the
 * [NAME] marker, plus a link button built from Label and Link. OnParametersSet splits Description
 * again on every parameter update into front and back text, and BuildRenderTree prints these on
 * either side of Name. While Name is null or empty, the card shows three skeleton bars in place of
 * the description and leaves out the link. This lets a parent render the card before the name has
 * loaded.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using BrisaRix.Portal.Client.Components.Layout;

namespace BrisaRix.Portal.Client.Components.Home;

public class RectangularHomeCard : ComponentBase
{
    [Parameter] public string Type { get; set; } = string.Empty;
    [Parameter] public string Title { get; set; } = string.Empty;
    [Parameter] public string Description { get; set; } = string.Empty;
    [Parameter] public string Name { get; set; } = string.Empty;
    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string Link { get; set; } = string.Empty;

    [Inject] private IJSRuntime JsRuntime { get; init; } = default!;

    /// <summary>
    /// Filled only by GetFormattedDescription; the two fields hold the description text before and
    /// after the [NAME] marker.
    /// </summary>
    public string _frontDescription = string.Empty;
    public string _backDescription = string.Empty;

    protected override void OnParametersSet()
    {
        GetFormattedDescription();
    }

    /// <summary>
    /// Navigates the current tab by calling the browser's window.open with the "_self" target; a
    /// blank or whitespace Link returns without calling JavaScript.
    /// </summary>
    public async Task RedirectToCourseAsync()
    {
        if (string.IsNullOrWhiteSpace(Link)) return;
        await JsRuntime.InvokeVoidAsync("open", Link, "_self");
    }

    private void GetFormattedDescription()
    {
        // Example: "Welcome back [NAME], keep going" splits into "Welcome back " and ", keep
        // going". With no marker, the whole text goes to the front and the back is empty. Text
        // after a second marker is dropped.
        var parts = Description.Split("[NAME]");

        _frontDescription = parts.Length > 0 ? parts[0] : string.Empty;
        _backDescription = parts.Length > 1 ? parts[1] : string.Empty;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "custom-card card pb-4 align-items-center  justify-content-center overflow-hidden text-common");

        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "pill-label");
        __builder.AddContent(4, Type);
        __builder.CloseElement();

        __builder.AddMarkupContent(7, "\n    ");

        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "card-content");

        __builder.OpenElement(8, "p");
        __builder.AddAttribute(9, "class", "home-card-title");
        __builder.AddContent(10, Title);
        __builder.CloseElement();

        // Name doubles as the loading signal: null or empty shows skeleton bars, and any other
        // value shows the description.
        if (string.IsNullOrEmpty(Name))
        {
            // Render Skeleton Figures
            __builder.OpenComponent<SkeletonFigure>(11);
            __builder.AddAttribute(12, "HeightCss", "1.25rem");
            __builder.AddAttribute(13, "WidthCss", "85%");
            __builder.AddAttribute(14, "AdditionalClasses", "mb-1");
            __builder.CloseComponent();

            __builder.AddMarkupContent(15, "\n                ");
            __builder.OpenComponent<SkeletonFigure>(16);
            __builder.AddAttribute(17, "HeightCss", "1.25rem");
            __builder.AddAttribute(18, "WidthCss", "50%");
            __builder.AddAttribute(19, "AdditionalClasses", "mb-1");
            __builder.CloseComponent();

            __builder.AddMarkupContent(20, "\n                ");

            __builder.OpenComponent<SkeletonFigure>(21);
            __builder.AddAttribute(22, "HeightCss", "1.25rem");
            __builder.AddAttribute(23, "WidthCss", "85%");
            __builder.AddAttribute(24, "AdditionalClasses", "mb-1");
            __builder.CloseComponent();
        }
        else
        {
            // Render Card Description
            __builder.OpenElement(25, "p");
            __builder.AddAttribute(26, "class", "home-card-description");
            __builder.AddContent(27, _frontDescription);
            // A space is added on each side of Name, so the surrounding description text does not
            // need its own spaces next to the marker.
            __builder.AddContent(28, " ");

            __builder.OpenElement(29, "span");
            __builder.AddAttribute(30, "class", "home-card-name");
            __builder.AddContent(31, Name);
            __builder.CloseElement();

            __builder.AddContent(32, " ");
            __builder.AddContent(33, _backDescription);
            __builder.CloseElement();
        }

        __builder.CloseElement(); // Closing card-content div

        // The button appears only once Name is set; its href is Link exactly as given, so an empty
        // Link still renders the anchor.
        if (!string.IsNullOrEmpty(Name))
        {
            __builder.OpenElement(34, "a");
            __builder.AddAttribute(35, "class", "home-card-button mt-auto");
            __builder.AddAttribute(36, "href", Link);
            __builder.AddContent(37, Label);
            __builder.CloseElement();
        }

        __builder.CloseElement(); // Closing card div
    }
}
