// Stand-in for the portal REST API's banner configuration controller: the home-page banners,
// read by anyone (GET api/config/banners) and added, changed or deleted by a Configurator.
// Seeded from Data/banners.json; kept in memory.
using BrisaRix.Portal.Shared.Request.AdministrationController.BannersController;
using BrisaRix.Portal.Shared.Requests.BannersController;
using BrisaRix.Portal.Shared.Responses.BannersController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using Microsoft.AspNetCore.Authorization;
using Banner = BrisaRix.Portal.Shared.Responses.BannersController.ResponseOfGetBanners.Banner;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class BannersArea : IApiArea
{
    public sealed class BannerStore(List<Banner> banners)
    {
        public List<Banner> Banners { get; } = banners;
    }

    private static readonly AuthorizeAttribute Configurator = new() { Roles = "Configurator" };

    public void AddServices(IServiceCollection services) =>
        services.AddSingleton(_ => new BannerStore(SeedData.Load<List<Banner>>("banners")));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        var byId = "/" + BannerControllerRoutes.GetAll() + "/{id:int}";

        app.MapGet("/" + BannerControllerRoutes.GetAll(), (BannerStore store) =>
        {
            lock (store) return Results.Ok(new ResponseOfGetBanners { Banners = store.Banners.Select(Copy).ToList() });
        });

        app.MapPost("/" + BannerControllerRoutes.Add(), (RequestOfCreateBanner body, BannerStore store) =>
        {
            if (body.Image is not { Length: > 0 }) return Results.BadRequest("A banner needs an image.");
            lock (store)
            {
                var banner = new Banner
                {
                    Id = store.Banners.Select(b => b.Id).DefaultIfEmpty().Max() + 1,
                    Image = body.Image,
                    RedirectUrl = body.RedirectUrl,
                    RedirectToNewTab = body.RedirectToNewTab,
                };
                store.Banners.Add(banner);
                return Results.Ok(Copy(banner));
            }
        }).RequireAuthorization(Configurator);

        app.MapPut(byId, (int id, RequestOfUpdateBanner body, BannerStore store) =>
        {
            if (body.Image is not { Length: > 0 }) return Results.BadRequest("A banner needs an image.");
            lock (store)
            {
                var banner = store.Banners.FirstOrDefault(b => b.Id == id);
                if (banner == null) return Results.NotFound();
                banner.Image = body.Image;
                banner.RedirectUrl = body.RedirectUrl;
                banner.RedirectToNewTab = body.RedirectToNewTab;
                return Results.Ok();
            }
        }).RequireAuthorization(Configurator);

        app.MapDelete(byId, (int id, BannerStore store) =>
        {
            lock (store) return store.Banners.RemoveAll(b => b.Id == id) > 0 ? Results.Ok() : Results.NotFound();
        }).RequireAuthorization(Configurator);
    }

    private static Banner Copy(Banner banner) => new()
    {
        Id = banner.Id,
        Image = banner.Image,
        RedirectUrl = banner.RedirectUrl,
        RedirectToNewTab = banner.RedirectToNewTab,
    };
}
