// Stand-in for the portal REST API's news controller: the daily cybersecurity news of one language
// (GET api/news/?language=en-US|es-ES, English when absent), newest first. Read anonymously too.
// Data from Data/news.json.
using BrisaRix.Portal.Shared.Responses.NewsController;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class NewsArea : IApiArea
{
    public void AddServices(IServiceCollection services) =>
        services.AddSingleton(_ => SeedData.Load<List<NewsArticle>>("news"));

    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        app.MapGet("/api/news/", (string? language, List<NewsArticle> articles) =>
        {
            // "es-ES" and "es" are Spanish; the two-letter code is what the seed records.
            var code = string.IsNullOrWhiteSpace(language) ? "en" : language.Split('-')[0];
            return Results.Ok(new ResponseOfGetNewsListing
            {
                ArticleListing = articles
                    .Where(a => string.Equals(a.Language, code, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(a => a.PubDate)
                    .Select(a => new ResponseOfGetNewsListing.Article { Title = a.Title, Link = a.Link, PubDate = a.PubDate, Source = a.Source }),
            });
        });
    }
}

public sealed record NewsArticle(string Language, string Title, string Link, DateTime PubDate, string Source);
