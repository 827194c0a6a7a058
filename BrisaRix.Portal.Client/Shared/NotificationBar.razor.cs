/*
 * Shows a dismissible congratulation bar that links the job path title to the jobs page; while
 * JobPathTitle is null it renders nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Shared;

public class NotificationBar : ComponentBase
{
    [Parameter]
    public string? JobPathTitle { get; set; }

    [Inject]
    private IStringLocalizer<NotificationBar> Localizer { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null title emits no elements at all, and this is also how dismissing the bar hides it.
        if (JobPathTitle == null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "w-100 mt-1 mb-4 rounded p-3 main__text__color d-flex justify-content-between align-items-center primary__grey");

        builder.OpenElement(2, "span");
        // The localized sentence and the title link sit side by side in one span; the NavLink's
        // ChildContent holds the coloured title.
        builder.AddContent(3, (string)Localizer["Congratulations! You have just achieved enough skills to work as a"]);
        builder.AddMarkupContent(4, " ");
        builder.OpenComponent<NavLink>(5);
        builder.AddComponentParameter(6, "href", "/jobs");
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenElement(8, "span");
            childBuilder.AddAttribute(9, "class", "text__primary__red");
            childBuilder.AddContent(10, JobPathTitle);
            childBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "button");
        builder.AddAttribute(12, "class", "bg-transparent border-0 shadow-none");
        // Clearing the parameter locally, followed by the re-render that the EventCallback
        // triggers on this component, hides the bar. It shows again only when a parent render
        // supplies a non-null title.
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { JobPathTitle = null; }));
        builder.AddMarkupContent(14, "<span class=\"oi oi-x main__text__color\"></span>");
        builder.CloseElement();

        builder.CloseElement();
    }
}
