// Stand-in for the portal REST API's badges controller (the badges of the open-badge issuer and who
// holds them): GET api/badges lists every badge, each marked WasAwarded for the current user, or for
// the user whose sub is given in ?sub= (an empty ?sub= means the current user). GET
// media/badges/{id}.svg stands in for the issuer's badge images. Seed: Data/badges.json (AwardedTo:
// user names).
using BrisaRix.Portal.Shared.Responses.BadgesController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class BadgesArea : IApiArea
{
    public void AddServices(IServiceCollection services) =>
        services.AddSingleton(_ => new BadgeCatalog(SeedData.Load<List<SeedBadge>>("badges")));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapGet("/" + BadgesControllerRoutes.GetAllBadges(), (HttpContext ctx, BadgeCatalog badges, UserStore users, string? sub) =>
        {
            var holder = string.IsNullOrEmpty(sub) ? ctx.CurrentUser() : users.FindBySub(sub);
            return holder == null
                ? Results.NotFound()
                : Results.Ok(new ResponseOfGetBadges { Badges = badges.For(ctx, holder.Username) });
        }).RequireAuthorization();

        app.MapGet("/media/badges/{id}.svg", (BadgeCatalog badges, string id) =>
            badges.Find(id) is { } badge ? Media.Svg(badge.Name, badge: true) : Results.NotFound());
    }
}

public sealed record SeedBadge(string EntityId, string Name, string[] AwardedTo);

public sealed class BadgeCatalog(IReadOnlyList<SeedBadge> badges)
{
    public SeedBadge? Find(string id) => badges.FirstOrDefault(b => b.EntityId == id);

    public int Count => badges.Count;

    /// <summary>The entity ids of the badges awarded to the user.</summary>
    public IEnumerable<string> AwardedTo(string username) =>
        badges.Where(b => b.AwardedTo.Contains(username, StringComparer.OrdinalIgnoreCase)).Select(b => b.EntityId);

    /// <summary>All badges, or only those of the given ids in that order, as the given user holds them.</summary>
    public List<ResponseOfGetBadges.Badge> For(HttpContext ctx, string username, IEnumerable<string>? ids = null) =>
        (ids?.Select(Find).OfType<SeedBadge>() ?? badges).Select(b => new ResponseOfGetBadges.Badge
        {
            EntityId = b.EntityId,
            Name = b.Name,
            Image = Media.Url(ctx, $"media/badges/{b.EntityId}.svg"),
            WasAwarded = b.AwardedTo.Contains(username, StringComparer.OrdinalIgnoreCase),
        }).ToList();
}
