// Stand-in for the NuGet package Toolbelt.Blazor.HeadElement, which the registry here does not serve.
// The portal calls only AddHeadElementHelper(); no component of the portal uses the package's
// head-element service, and Blazor's own <PageTitle>/<HeadContent> cover the page head, so the
// helper registers nothing and hands the collection back for chaining.
using Microsoft.Extensions.DependencyInjection;

namespace Toolbelt.Blazor.Extensions.DependencyInjection;

public static class HeadElementServiceCollectionExtensions
{
    public static IServiceCollection AddHeadElementHelper(this IServiceCollection services)
    {
        return services;
    }
}
