/*
 * Builds the news path; null gives "api/news/", and "es" gives "api/news/?language=es".
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class NewsControllerRoutes
    {
        internal const string Root = "api/news";

        public static string GetNews(string? lang = null) => $"api/news/{(lang == null ? string.Empty : $"?language={lang}")}";
    }
}
