using BrisaRix.Portal.Client.Components.Container;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.ResourceLocalizerTypes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components;

/// <summary>
/// Generic component that contains a list of data with two sets of elements to be displayed per each entry of data:
/// A title and a corresponding small text display descriptive paragraph
/// </summary>
/// <typeparam name="T">Generic Type used to add desired structure to the expected data</typeparam>
public class CardDataBoard<T> : ComponentBase
{
    /// <summary>
    /// TitleProvider is the text of each entry's title line, and this default yields an empty
    /// title.
    /// </summary>
    [Parameter]
    // Lambda expression needed to avoid null values and only provide an Empty string value designed especifically in advance to what is desired from the default behavior
    public Func<T, string> TitleProvider { get; set; } = _ => string.Empty;

    /// <summary>
    /// With the default provider, every "Open" link gets a null href, which Blazor leaves out.
    /// </summary>
    [Parameter]
    public Func<T, string> HrefProvider { get; set; } = _ => null;

    /// <summary>
    /// Used to localize displayed elements
    /// </summary>
    [Inject]
    IStringLocalizer<CardDataBoard> Localizer { get; set; } = default!;
    /// <summary>
    /// Elements to interpolate, add any type of structure needed as a "Code behind" to figure out titles and hrefs to interpolate in Blazor components.
    /// </summary>
    /// <example>
    /// By default CardDataBoard will accept any custom type "T" data to be displayed as its own element.</br>
    /// </example>
    /// <example>
    /// For example we can use a type like:</br>
    /// record AnyType(string propertyOne, string propertyTwo);
    /// </example>
    /// <example>
    /// We can then create a new list e.g: var lr = List&lt;AnyType&gt;(), or any other kind of collection to be passed to the collection.
    /// </example>
    /// <example>
    /// We can then also use TitleProvider and HrefProvider to fetch any kind of property in the typed collection list:
    /// <code>
    /// "TitleProvider=@(e => e.propertyOne)"
    /// </code>
    /// </example>
    /// <example>
    /// And also use the HrefProvider:
    /// <code>
    /// "HrefProvider=@(e => $"someroute/path/{e.propertyOne}")
    /// </code>
    /// </example>
    [Parameter]
    public IEnumerable<T> Data { get; set; }
    /// <summary>
    /// Used to invoke any provided component as a RenderFragment within a CardDataBoard's instance.
    /// </summary>
    [Parameter]
    public RenderFragment<T> SmallTextTemplate { get; set; }
    /// <summary>
    /// The URI to invoke once the View More button is invoked. Used to take the user to a relevant page where all the elements are displayed at once.
    /// </summary>
    [Parameter]
    public string ViewMoreLink { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MainContainer>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            // A null Data means still loading, so five skeleton rows are shown as placeholders. An
            // empty collection means no data and shows the "No elements" message.
            if (Data is null)
            {
                // Each placeholder row copies the layout of a data row. Its 3:1 flex split holds
                // the space for the title and the Open button.
                for (var placeholder = 0; placeholder < 5; placeholder++)
                {
                    content.OpenElement(2, "div");
                    content.AddAttribute(3, "class", "d-flex align-items-center w-100 h-100");
                    content.AddAttribute(4, "b-2rs8fhkf6t");

                    content.OpenElement(5, "div");
                    content.AddAttribute(6, "class", "d-flex flex-column p-0");
                    content.AddAttribute(7, "style", "flex: 3");
                    content.AddAttribute(8, "b-2rs8fhkf6t");

                    content.OpenComponent<SkeletonFigure>(9);
                    content.AddComponentParameter(10, "WidthCss", "75%");
                    content.AddComponentParameter(11, "HeightCss", "1em");
                    content.CloseComponent();

                    content.AddMarkupContent(12, "\n                    ");

                    content.OpenComponent<SkeletonFigure>(13);
                    content.AddComponentParameter(14, "WidthCss", "55%");
                    content.AddComponentParameter(15, "HeightCss", ".8em");
                    content.CloseComponent();

                    content.CloseElement();

                    content.AddMarkupContent(16, "\n                ");

                    content.OpenElement(17, "div");
                    content.AddAttribute(18, "class", "w-100 h-100 d-flex justify-content-end");
                    content.AddAttribute(19, "style", "flex: 1");
                    content.AddAttribute(20, "b-2rs8fhkf6t");

                    content.OpenComponent<SkeletonFigure>(21);
                    content.AddComponentParameter(22, "WidthCss", "75%");
                    content.AddComponentParameter(23, "HeightCss", "1.5rem");
                    content.AddComponentParameter(24, "AdditionalClasses", "d-flex justify-content-end");
                    content.CloseComponent();

                    content.CloseElement();

                    content.CloseElement();

                    content.AddMarkupContent(25, "\n            <hr b-2rs8fhkf6t>");
                }
            }
            else if (Data.Any())
            {
                foreach (var entry in Data)
                {
                    content.OpenElement(26, "div");
                    content.AddAttribute(27, "class", "d-flex align-items-center justify-content-between w-100");
                    content.AddAttribute(28, "b-2rs8fhkf6t");

                    content.OpenElement(29, "div");
                    content.AddAttribute(30, "class", "d-flex flex-column p-0");
                    content.AddAttribute(31, "b-2rs8fhkf6t");

                    content.OpenElement(32, "p");
                    content.AddAttribute(33, "class", "m-0");
                    content.AddAttribute(34, "b-2rs8fhkf6t");
                    content.AddContent(35, TitleProvider(entry));
                    content.CloseElement();

                    content.AddMarkupContent(36, "\n                    ");

                    content.OpenElement(37, "small");
                    content.AddAttribute(38, "class", "m-0");
                    content.AddAttribute(39, "b-2rs8fhkf6t");
                    // SmallTextTemplate is optional, and when it is missing the small line renders
                    // empty.
                    content.AddContent(40, SmallTextTemplate?.Invoke(entry));
                    content.CloseElement();

                    content.CloseElement();

                    content.AddMarkupContent(41, "\n                ");

                    content.OpenElement(42, "a");
                    content.AddAttribute(43, "href", HrefProvider(entry));
                    // The entry link opens in a new tab, while View More navigates in place.
                    content.AddAttribute(44, "target", "_blank");
                    content.AddAttribute(45, "style", "font-size: .85em");
                    content.AddAttribute(46, "class", "btn btn-outline-danger main__text__color portal-btn");
                    content.AddAttribute(47, "b-2rs8fhkf6t");
                    content.AddContent(48, Localizer["Open"].Value);
                    content.CloseElement();

                    content.CloseElement();

                    content.AddMarkupContent(49, "\n            <hr b-2rs8fhkf6t>");
                }
            }
            else
            {
                content.OpenElement(50, "div");
                content.AddAttribute(51, "class", "text-center");
                content.AddAttribute(52, "b-2rs8fhkf6t");

                content.OpenElement(53, "p");
                content.AddAttribute(54, "b-2rs8fhkf6t");
                content.AddContent(55, Localizer["No elements"].Value);
                content.CloseElement();

                content.CloseElement();
            }

            // The View More link renders in all three states, including while loading and when the
            // list is empty.
            content.OpenElement(56, "div");
            content.AddAttribute(57, "class", "d-flex justify-content-center py-3");
            content.AddAttribute(58, "b-2rs8fhkf6t");

            content.OpenElement(59, "a");
            content.AddAttribute(60, "href", ViewMoreLink);
            content.AddAttribute(61, "class", "btn btn-outline-danger main__text__color portal-btn");
            content.AddAttribute(62, "b-2rs8fhkf6t");
            content.AddContent(63, Localizer["View More"].Value);
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
