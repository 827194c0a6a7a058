/*
 * Renders an ImageLink with a fixed title and image whose link is the configured invitation URL
 * and which opens in a new tab through target "_blank".
 */
using BrisaRix.Portal.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components;

public class DiscordImageLink : ComponentBase
{
    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ImageLink>(0);
        builder.AddComponentParameter(1, "Title", "DISCORD");
        builder.AddComponentParameter(2, "ImageName", "security-architect.jpg");
        // The link comes from the injected settings provider, so it is read at every render.
        builder.AddComponentParameter(3, "Link", SettingsProvider.DiscordInvitationUrl);
        builder.AddComponentParameter(4, "Target", "_blank");
        builder.CloseComponent();
    }
}
