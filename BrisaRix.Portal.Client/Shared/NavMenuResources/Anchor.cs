/*
 * Plain data holder for one navigation link: its text, URL, icon class or image paths, and browser
 * target, which defaults to the same tab via "_self".
 */
namespace BrisaRix.Portal.Client.Shared.NavMenuResources;

public class Anchor
{
    public string Text { get; set; } = string.Empty;
    public string Link { get; set; } = string.Empty;
    public string EventName { get; set; } = string.Empty;
    public string Target { get; set; } = "_self";
    public string Icon { get; set; } = string.Empty;
    public string PngPath { get; set; } = string.Empty;
    public string? SpecialPngPath { get; set; }
    public string? ReferrerPolicy { get; set; }
}
