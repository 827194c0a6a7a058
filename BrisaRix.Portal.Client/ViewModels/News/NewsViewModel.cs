/*
 * Copies a news article's title, link, publish date and source into a display model.
 */
using BrisaRix.Portal.Shared.Responses.NewsController;

namespace BrisaRix.Portal.Client.ViewModels.News;

public class NewsViewModel
{
    /// <summary>
    /// Values are copied unchanged; PubDate is not formatted here.
    /// </summary>
    public NewsViewModel(ResponseOfGetNewsListing.Article article)
    {
        Title = article.Title;
        Link = article.Link;
        PubDate = article.PubDate;
        Source = article.Source;
    }

    public string Title { get; set; }
    public string Link { get; set; }
    public DateTime PubDate { get; set; }
    public string Source { get; set; }
}
