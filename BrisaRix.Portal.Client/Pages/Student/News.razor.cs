/*
 * Lists news articles for the current culture under the student layout, fetched from the API as
 * JSON and shown as cards. OnInitializedAsync publishes the page name and URL to the breadcrumb
 * service, then awaits GetNewsListingAsync. The resulting NewsViewModel value drives three render
 * states: null shows five skeleton cards while loading, a non-empty sequence shows one NewsCard
 * per article, and an empty sequence shows a NoItems message linking to /home.
 */
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Json;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.News;
using BrisaRix.Portal.Client.Extensions;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels.News;
using BrisaRix.Portal.Shared.Responses.NewsController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student;

[Route("/news")]
[Layout(typeof(StudentLayout))]
public class News : ComponentBase
{
    [Inject]
    private IStringLocalizer<News> Localizer { get; init; } = null!;
    [Inject]
    private IHttpClientFactory HttpClientFactory { get; init; } = null!;

    [Inject]
    private IUserAuthHelper UserAuthHelper { get; init; } = null!;

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;
    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = null!;
    private IEnumerable<NewsViewModel>? NewsViewModel { get; set; }
    /// <summary>
    /// False both for null and for an empty sequence. BuildRenderTree tells these apart by testing
    /// for null first.
    /// </summary>
    private bool AreNewsLoaded => NewsViewModel?.Any() == true;
    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.PageName = Localizer["News"];
        BreadcrumbService.PageUrl = "/news";
        // While this await is pending, the framework renders once with NewsViewModel still null,
        // so the skeleton placeholders appear before the request finishes.
        await GetNewsListingAsync();
    }
    private async Task GetNewsListingAsync()
    {
        try
        {
            // Resetting to null puts the page back into the skeleton state for as long as the
            // request runs.
            NewsViewModel = null;
            // A culture name such as "en-US" is passed to the route builder, which forms the
            // request URL for that culture.
            string currentCulture = CultureInfo.CurrentCulture.Name;
            // A JSON null body deserializes to null and falls back to
            // ResponseOfGetNewsListing.Empty. A failed request or an unreadable body throws
            // instead and reaches the catch.
            ResponseOfGetNewsListing? listing = await HttpClient
                .GetHttpClient(UserAuthHelper, HttpClientFactory)
                .GetFromJsonAsync<ResponseOfGetNewsListing>(ApiRouting.NewsControllerRoutes.GetNews(currentCulture))
                    ?? ResponseOfGetNewsListing.Empty;
            // Select is deferred, so the NewsViewModel objects are built whenever the sequence is
            // enumerated. That happens once in AreNewsLoaded's Any call and again in the render
            // loop.
            NewsViewModel = listing
                                .ArticleListing
                                .Select(article => new NewsViewModel(article));
            await InvokeAsync(StateHasChanged);
        }
        catch (Exception)
        {
            // An empty, non-null sequence selects the NoItems branch instead of leaving the
            // skeletons on screen.
            NewsViewModel = Enumerable.Empty<NewsViewModel>();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container portal-container");

        if (NewsViewModel == null)
        {
            // Sequence numbers repeat on each pass. The render tree allows this because they
            // identify a position in this source, not an instance.
            for (int skeletonIndex = 0; skeletonIndex < 5; skeletonIndex++)
            {
                builder.OpenElement(4, "SkeletonTemplateCardFragment");
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "mb-4");
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "card card-body p-0 m-0 w-100 secondary__grey border-0 d-flex flex-column");
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "w-100 p-3 flex-1 d-flex flex-column justify-content-between");

                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "mb-4");
                builder.OpenComponent<SkeletonFigure>(13);
                builder.AddComponentParameter(14, "HeightCss", "1.25rem");
                builder.AddComponentParameter(15, "WidthCss", "25%");
                builder.AddComponentParameter(16, "AdditionalClasses", "mb-2");
                builder.CloseComponent();
                builder.OpenComponent<SkeletonFigure>(17);
                builder.AddComponentParameter(18, "HeightCss", "1.25rem");
                builder.AddComponentParameter(19, "WidthCss", "85%");
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(20, "div");
                builder.OpenComponent<SkeletonFigure>(21);
                builder.AddComponentParameter(22, "HeightCss", ".5rem");
                builder.AddComponentParameter(23, "WidthCss", "20%");
                builder.AddComponentParameter(24, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.CloseElement();

                // Closes the inner flex column, the card, the mb-4 wrapper and the outer fragment
                // element opened at the top of the loop.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else if (AreNewsLoaded)
        {
            foreach (NewsViewModel article in NewsViewModel)
            {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "mb-4");
                builder.OpenComponent<NewsCard>(27);
                builder.AddComponentParameter(28, "Article", article);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }
        else
        {
            builder.OpenComponent<NoItems>(29);
            builder.AddComponentParameter(30, "Message", Localizer["No news for today"].Value);
            builder.AddComponentParameter(31, "Url", "/home");
            builder.CloseComponent();
        }

        // Closes the container and the outer row, which all three branches share.
        builder.CloseElement();
        builder.CloseElement();
    }
}
