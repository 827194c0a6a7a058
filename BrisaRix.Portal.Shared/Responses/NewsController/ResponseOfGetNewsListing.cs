/*
 * Holds a list of news articles, each with a title, link, publication date and source. The setter
 * copies any assigned sequence into a list, so assigning null throws.
 */
namespace BrisaRix.Portal.Shared.Responses.NewsController;
public class ResponseOfGetNewsListing
{
    public static readonly ResponseOfGetNewsListing Empty = new ResponseOfGetNewsListing();
    public IEnumerable<Article> ArticleListing 
    { 
        get { return _articleListing; }
        set { _articleListing = value.ToList(); }
    }
    private List<Article> _articleListing = [];

    public class Article
    {
        public string Title { set; get; }
        public string Link { set; get; }
        public DateTime PubDate { set; get; }
        public string Source { set; get; }
    }
}
