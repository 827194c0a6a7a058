/*
 * Shows a rotating banner carousel loaded through an unauthenticated HTTP request. On
 * initialization it loads all banners into a view model and clears the loading flag. With two or
 * more banners it then allocates one animation class slot per banner and starts a timed loop that
 * advances _currentPosition and re-renders. The arrow buttons call MoveManually, which cancels the
 * shared token so the timed loop stops, and then moves the position by hand. BuildRenderTree reads
 * _currentPosition and _animationClasses to mark the active image and the selected dot, and
 * Dispose cancels the same token.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;
using BrisaRix.Portal.Shared.Routing;
using BannersController = BrisaRix.Portal.Shared.Responses.BannersController;
using BrisaRix.Portal.Client.ViewModels.Admin;
using BrisaRix.Portal.Client.Components.Layout;

namespace BrisaRix.Portal.Client.Components.Home
{
    public class BannerCarousel : ComponentBase, IDisposable
    {
        /// <summary>
        /// Replaced in OnInitializedAsync by the named client from the factory, which is the client
        /// that makes the request.
        /// </summary>
        private HttpClient _unauthenticatedHttpClient = new HttpClient();

        [Inject] private IHttpClientFactory HttpClientFactory { get; init; }

        private BannerListViewModel _bannerListViewModel = new();

        private bool _isLoading = true;

        /// <summary>
        /// Index of the visible banner; every move keeps it within 0 to Banners.Count - 1 by
        /// wrapping at either end.
        /// </summary>
        private int _currentPosition = 0;

        /// <summary>
        /// One CSS animation class per banner, indexed like Banners; it stays empty until
        /// SetAnimation runs, which happens only with two or more banners.
        /// </summary>
        private string[] _animationClasses = [];

        [Parameter]
        public int SlideDurationInSeconds { get; set; } = 0;
        /// <summary>
        /// Shared by the timed loop, MoveManually and Dispose; cancelling it is the only way the
        /// loop ends.
        /// </summary>
        private CancellationTokenSource _CancellationTokenSource;
        private CancellationToken _AutomaticAnimationCancellationToken;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                _unauthenticatedHttpClient = HttpClientFactory.CreateClient("UnauthorizedPortalHttpClient");

                var allBannersResponse = await _unauthenticatedHttpClient
                    .GetFromJsonAsync<BannersController.ResponseOfGetBanners>(ApiRouting
                    .BannerControllerRoutes.GetAll());

                // A null response body yields an empty list, which takes the else branch and
                // leaves nothing rendered after loading.
                var banners = allBannersResponse?.Banners ?? new List<BannersController.ResponseOfGetBanners.Banner>();

                if (banners.Any())
                {
                    _bannerListViewModel.Banners = banners.Select(b => new BannerViewModel(b)).ToList();
                    _isLoading = false;
                    // When a duration is set, SetAnimation below awaits a loop that runs until
                    // cancelled, so without this explicit render the banners would not appear once
                    // the request finished.
                    StateHasChanged();
                    if (_bannerListViewModel.Banners.Count > 1)
                    {
                        // Cancelling the token makes Task.Delay throw inside this await; the
                        // exception reaches the catch below, which only clears _isLoading again.
                        await SetAnimation();
                    }
                }
                else
                {
                    _isLoading = false;
                }
            }
            catch (Exception)
            {
                _isLoading = false;
            }
        }

        private async Task SetAnimation()
        {
            // Sized to the banner count so every index the loop and MoveManually write is in
            // range; entries start null, which concatenate as empty text in BuildRenderTree.
            _animationClasses = new string[_bannerListViewModel.Banners.Count];

            _CancellationTokenSource = new();
            _AutomaticAnimationCancellationToken = _CancellationTokenSource.Token;
            
            await StartBannerTransition();
        }

        private string GetAnimationClass(int index)
        {
            // Covers renders before SetAnimation, when the array is empty, and any index outside
            // it; empty text means no animation class is added.
            if (_animationClasses == null || _animationClasses.Length == 0 || index < 0 || index >= _animationClasses.Length)
            {
                return string.Empty;
            }
            return _animationClasses[index];
        }

        public async Task MoveManually(bool backwards)
        {
            // With a single banner SetAnimation never runs, so the array stays empty and the
            // arrows do nothing.
            if (_animationClasses == null || _animationClasses.Length == 0) return;

            // Stops automatic rotation for the rest of the component's life, since nothing creates
            // a new source afterwards. The re-render after a click comes from the EventCallback,
            // not from this method.
            if (_CancellationTokenSource != null && !_CancellationTokenSource.IsCancellationRequested) _CancellationTokenSource.Cancel();
            
            // Example with 3 banners at position 0 going back: slot 0 gets "animate-back-leaving",
            // the position wraps to 2, and slot 2 gets "animate-back". Other slots keep whatever
            // class was set last.
            if (backwards)
            {
                _animationClasses[_currentPosition] = "animate-back-leaving";
                if (_currentPosition != 0)
                {
                    _currentPosition--;
                }
                else
                {
                    _currentPosition = _bannerListViewModel.Banners.Count - 1;
                }
                _animationClasses[_currentPosition] = "animate-back";
            }
            else
            {
                _animationClasses[_currentPosition] = "animate-leaving";
                if (_currentPosition != _bannerListViewModel.Banners.Count - 1)
                {
                    _currentPosition++;
                }
                else
                {
                    _currentPosition = 0;
                }
                _animationClasses[_currentPosition] = "animate";
            }
        }

        public async Task StartBannerTransition()
        {
            // Returning here lets OnInitializedAsync finish. With a duration of 0 and two or more
            // banners, the arrows still work because SetAnimation has already sized the array.
            if (_bannerListViewModel.Banners.Count <= 1 || SlideDurationInSeconds == 0) return;

            while (!_AutomaticAnimationCancellationToken.IsCancellationRequested)
            {
                // A duration of 0 seconds never reaches this loop, so there is no automatic
                // rotation then. Negative values other than -1000 make Task.Delay throw.
                await Task.Delay(SlideDurationInSeconds * 1000, _AutomaticAnimationCancellationToken);
                // Same forward wrap as MoveManually: the last index goes back to 0.
                if (_currentPosition < _bannerListViewModel.Banners.Count - 1)
                {
                    _animationClasses[_currentPosition] = "animate-leaving";
                    _currentPosition++;
                    _animationClasses[_currentPosition] = "animate";
                }
                else
                {
                    _animationClasses[_currentPosition] = "animate-leaving";
                    _currentPosition = 0;
                    _animationClasses[_currentPosition] = "animate";
                }
                // The loop continues after awaits outside any Blazor event, so the re-render is
                // requested through InvokeAsync on the component's dispatcher.
                await InvokeAsync(() => StateHasChanged());
            }
        }

        public void Dispose()
        {
            // Cancelling ends a pending Task.Delay in the loop with an exception, so the loop
            // makes no further state changes or render requests.
            _CancellationTokenSource?.Cancel();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // While loading, skeleton placeholders stand in for the carousel, and the early return
            // keeps the carousel markup out.
            if (_isLoading)
            {
                builder.OpenElement(0, "SkeletonTemplateCardFragment");

                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "w-100 flex-1");
                builder.OpenComponent<SkeletonFigure>(3);
                builder.AddComponentParameter(4, "HeightCss", "20vh");
                builder.AddComponentParameter(5, "WidthCss", "100%");
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "w-100 p-3 flex-1 d-flex flex-column justify-content-between");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "mb-3");
                builder.OpenComponent<SkeletonFigure>(10);
                builder.AddComponentParameter(11, "HeightCss", "1.25rem");
                builder.AddComponentParameter(12, "WidthCss", "85%");
                builder.AddComponentParameter(13, "AdditionalClasses", "mb-1");
                builder.CloseComponent();
                builder.OpenComponent<SkeletonFigure>(14);
                builder.AddComponentParameter(15, "HeightCss", ".8rem");
                builder.AddComponentParameter(16, "WidthCss", "70%");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                return;
            }

            // Once loading is over, an empty banner list renders nothing at all.
            if (_bannerListViewModel.Banners == null || !_bannerListViewModel.Banners.Any())
            {
                return;
            }

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "d-flex flex-column mb-3 position-relative banner-container");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "position-relative img-container");
            // All banners are rendered on every pass, and only the one at _currentPosition gets
            // "active". Sequence numbers 21 to 28 repeat on each iteration, which the diff accepts
            // because they identify the code location, not the item.
            for (var index = 0; index < _bannerListViewModel.Banners.Count; index++)
            {
                var banner = _bannerListViewModel.Banners[index];
                builder.OpenElement(21, "a");
                builder.AddAttribute(22, "href", banner.RedirectUrl);
                // An empty target opens the link in the same tab.
                builder.AddAttribute(23, "target", banner.RedirectToNewTab ? "_blank" : "");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "col-sm");
                builder.OpenElement(26, "img");
                builder.AddAttribute(27, "class", "image " + (index == _currentPosition ? "active" : "") + " " + GetAnimationClass(index));
                // The image bytes are inlined as a base64 data URL with a PNG media type.
                builder.AddAttribute(28, "src", "data:image/png;base64," + Convert.ToBase64String(banner.Image));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "control-bar");

            builder.OpenElement(31, "span");
            builder.AddAttribute(32, "class", "arrow arrow-left");
            // The callback's receiver is this component, so Blazor re-renders it after
            // MoveManually completes.
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MoveManually(true)));
            builder.AddMarkupContent(34, "<i class=\"fa-solid fa-chevron-left\"></i>");
            builder.CloseElement();

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "dots-container");
            foreach (var banner in _bannerListViewModel.Banners)
            {
                builder.OpenElement(37, "div");
                // _currentPosition is already in range, so the modulo leaves it unchanged: at
                // position 2 of 3 banners, 2 % 3 is 2 and the third dot gets "slides-selected".
                builder.AddAttribute(38, "class", "slides slide-dot " + (Math.Abs(_currentPosition % _bannerListViewModel.Banners.Count) == _bannerListViewModel.Banners.IndexOf(banner) ? "slides-selected" : ""));
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(39, "span");
            builder.AddAttribute(40, "class", "arrow arrow-right");
            builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MoveManually(false)));
            builder.AddMarkupContent(42, "<i class=\"fa-solid fa-chevron-right\"></i>");
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
