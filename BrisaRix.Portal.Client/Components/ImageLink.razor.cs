/*
 * Renders a column with a heading and a linked image, all taken from parameters. Only ImageName is
 * changed before output: it is prefixed with the image folder.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

public class ImageLink : ComponentBase
{
    /// <summary>
    /// Prefix placed before the image name in the img src; it uses backslash separators.
    /// </summary>
    private const string ImageFolderPath = "\\img\\";
    private string _imageName = null!;

    /// <summary>
    /// Only the raw name is stored and the prefix is added on each read. For example, setting
    /// "a.jpg" yields "\img\a.jpg". Setting the parameter again does not prefix it twice.
    /// </summary>
    [Parameter]
    public string ImageName
    {
        get => ImageFolderPath + _imageName;
        set => _imageName = value;
    }

    [Parameter]
    public string Title { get; set; } = null!;

    [Parameter]
    public string Link { get; set; } = null!;

    [Parameter]
    public string Target { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col col-sm");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex");
        builder.OpenElement(4, "h4");
        builder.AddAttribute(5, "class", "mt-4 pl-2 main__text__color");
        builder.AddContent(6, Title);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(8, "a");
        builder.AddAttribute(9, "href", Link);
        builder.AddAttribute(10, "target", Target);
        builder.OpenElement(11, "img");
        builder.AddAttribute(12, "class", "rounded w-100 h-auto");
        // Reads through the ImageName getter, so the folder prefix is included here.
        builder.AddAttribute(13, "src", ImageName);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
