using BrisaRix.Portal.Client.ViewModels.Events;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace BrisaRix.Portal.Client.Components.Events;

public partial class ExternalEventsCard : ComponentBase
{
    /// <summary>
    /// Same path as the image onerror fallback in the markup; keep the two in step.
    /// </summary>
    private const string DefaultImageRoute = "/img/program-default-image.png";

    [Inject] private IStringLocalizer<ExternalEventsCard> Localizer { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; init; }
    [Parameter] public EventViewModel Event { get; set; }
    [Parameter] public bool OpenNewPage { get; set; }

    /// <summary>
    /// Opens the event URL through window.open, in a new tab when OpenNewPage is set and in this
    /// one otherwise.
    /// </summary>
    public async Task RedirectToEvent() =>
        await JsRuntime.InvokeVoidAsync("open", Event.EventUrl, OpenNewPage ? "_blank" : "_self");
}
