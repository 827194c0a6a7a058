// Stand-in for the portal REST API's account controller: GET /maintain-session, which only answers
// 200 to a valid bearer token (the portal calls it to keep its session alive).
using BrisaRix.Portal.Shared.Routing.ApiRouting;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class AccountArea : IApiArea
{
    public void AddServices(IServiceCollection services) { }

    public void MapEndpoints(IEndpointRouteBuilder app) =>
        app.MapGet(AccountControllerRoutes.MaintainSession, () => Results.Ok()).RequireAuthorization();
}
