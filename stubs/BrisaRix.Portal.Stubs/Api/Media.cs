// Stand-in for the image host that program cards, program banners and badges link to: a plain SVG
// picture labelled with the item's name, in place of the real artwork.
namespace BrisaRix.Portal.Stubs.Api;

public static class Media
{
    /// <summary>The absolute URL of a path on this host, as the portal (another origin) needs it.</summary>
    public static string Url(HttpContext ctx, string path) => $"{ctx.Request.Scheme}://{ctx.Request.Host}/{path}";

    public static IResult Svg(string label, bool badge)
    {
        var hue = label.Sum(c => c) % 360;
        var (width, height) = badge ? (200, 200) : (640, 360);
        var shape = badge
            ? $"<circle cx='100' cy='100' r='96' fill='hsl({hue},55%,40%)'/>"
            : $"<rect width='640' height='360' fill='hsl({hue},45%,28%)'/>";
        return Results.Text(
            $"<svg xmlns='http://www.w3.org/2000/svg' width='{width}' height='{height}' viewBox='0 0 {width} {height}'>{shape}" +
            $"<text x='50%' y='50%' fill='white' font-family='sans-serif' font-size='{(badge ? 17 : 34)}' text-anchor='middle' " +
            $"dominant-baseline='middle'>{System.Security.SecurityElement.Escape(label)}</text></svg>",
            "image/svg+xml");
    }
}
