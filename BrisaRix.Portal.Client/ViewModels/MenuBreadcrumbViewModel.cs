/*
 * Breadcrumb entry holding display text and an optional link route.
 */
using Microsoft.AspNetCore.Components;


namespace BrisaRix.Portal.Client.ViewModels;

public class MenuBreadcrumbViewModel
{
    public MarkupString Text { get; }

    public string? HrefRoute { get; }

    public MenuBreadcrumbViewModel(string text, string? href = null)
    {
        // Wrapping the text in MarkupString makes Blazor render it as raw HTML rather than encoded
        // text.
        Text = new MarkupString(text);
        HrefRoute = href;
    }
}
