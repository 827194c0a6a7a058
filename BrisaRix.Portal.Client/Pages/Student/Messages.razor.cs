/*
 * Embeds a chat iframe for the signed-in student, labelled with the student's full name.
 * OnParametersSet builds that name from the cascaded user data when the settings allow it.
 * BuildRenderTree emits the iframe only once the name is non-empty, and otherwise leaves the embed
 * container empty.
 */
using System.Globalization;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Pages.Student
{
    [Authorize]
    [Layout(typeof(StudentLayout))]
    [Route(ClientRouting.MessagesRoute)]
    public class Messages() : ComponentBase
    {
        private string _discordGuestName = string.Empty;
        /// <summary>
        /// Read once at construction. A culture name such as "pt-BR" becomes "pt_BR" for the lang
        /// query value.
        /// </summary>
        private readonly string _language = CultureInfo.CurrentCulture.Name.Replace("-", "_");

        [Inject]
        private IConfigurationSettingsProvider SettingsProvider { get; set; } = null!;
        [CascadingParameter]
        private ResponseOfGetUser? UserProperties { get; set; }
        /// <summary>
        /// Runs on every parameter update, so a cascaded user that arrives after the first render
        /// still fills in the name. For example, first names "Ana" and last names "Silva" give "Ana
        /// Silva".
        /// </summary>
        protected override void OnParametersSet()
        {
            if (SettingsProvider.AutoSetDiscordGuestName && UserProperties != null)
            {
                _discordGuestName = UserProperties.FirstNames + " " + UserProperties.LastNames;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "message-container");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "discord-embed");
            if (!_discordGuestName.Equals(string.Empty))
            {
                builder.OpenElement(4, "iframe");
                builder.AddAttribute(5, "sandbox", "allow-scripts allow-popups allow-same-origin");
                // Parameters are appended with &, so the configured base URL must already carry a
                // query string. The sandbox above grants the iframe only scripts, popups and
                // same-origin access.
                builder.AddAttribute(6, "src", $"{SettingsProvider.DiscordIframeUrl}&username={_discordGuestName}&lang={_language}");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
