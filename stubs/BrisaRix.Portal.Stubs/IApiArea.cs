// Stand-in for the portal's REST API / sign-in server: the plug-in point for one area of endpoints.
// StubServer finds every non-abstract IApiArea in this assembly by reflection, so a new area is
// one new file; no shared file needs editing. Implementations need a public parameterless constructor.
namespace BrisaRix.Portal.Stubs;

public interface IApiArea
{
    void AddServices(IServiceCollection services);

    void MapEndpoints(IEndpointRouteBuilder app);
}
