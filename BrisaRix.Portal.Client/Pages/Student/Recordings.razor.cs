/*
 * Shows a course's recorded live sessions: a video player for the selected recording above a paged
 * list of recording cards. The content is gated by sign-in and by subscription name. LoadDataAsync
 * drives everything: it reads recordingId, courseId and title from the current URL query and
 * fetches recordings. It then either requests playback access for the named recording, or loads
 * the current page and selects that page's first recording. It runs from OnParametersSetAsync and
 * from the NavigationManager LocationChanged handler, which is attached on initialization and
 * detached in Dispose. Only recordings whose status is "ready" are kept.
 */
using System.Collections.Specialized;
using System.Net.Http.Json;
using System.Web;

using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.ViewModels.LiveCourses;
using ExternalCourseController = BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;

using Radzen;
using Radzen.Blazor;

namespace BrisaRix.Portal.Client.Pages.Student;

[Layout(typeof(StudentLayout))]
[Route("/recordings")]
public class Recordings : ComponentBase, IDisposable
{
        #region Fields

        private readonly List<MenuBreadcrumbViewModel> _menuItems = [];
        /// <summary>
        /// The list route is called on this instance, while the access route is called statically
        /// on the type.
        /// </summary>
        private ApiRouting.ExternalCourseControllerRoutes _externalCourseRoutes = new();
        /// <summary>
        /// The list renders from this field. QueryRecordingData fills it first, and
        /// LoadRecordingsAsync replaces it with the page it loads.
        /// </summary>
        private IEnumerable<LiveRecordingViewModel> _liveRecordingsViewModel = [];
        private IEnumerable<LiveRecordingViewModel> PaginatedRecordings { get; set; } = [];
        /// <summary>
        /// Null until access for a recording succeeds; the player iframe is rendered only while it
        /// is set.
        /// </summary>
        private VideoViewModel _selectedVideoViewModel;
        /// <summary>
        /// The page number passed to the first fetch in QueryRecordingData: 0 on the first load,
        /// then the last page number LoadRecordingsAsync loaded.
        /// </summary>
        private int _pageIndex;
        /// <summary>
        /// Set from the server's RecordingsTotalCount on each successful fetch and used as the
        /// pager's Count.
        /// </summary>
        private int _totalRecordings;
        /// <summary>
        /// A 1-based page number, kept one above Radzen's zero-based index by OnPageChanged and the
        /// pager's PageIndexChanged callback.
        /// </summary>
        private int _currentPage = 1;
        /// <summary>
        /// The pager derives its page count from this and _totalRecordings; for example, 10
        /// recordings at 4 per page give 3 pages.
        /// </summary>
        private int _pageSize = 4;

        #endregion Fields

        #region Properties

        [Inject]
        protected IStringLocalizer<Recordings> Localizer { get; set; }

        [Inject]
        private IUserAuthHelper UserAuthHelper { get; init; }

        [Inject]
        private HttpClient HttpClient { get; init; }

        [Inject]
        protected NavigationManager NavManager { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        /// <summary>
        /// QueryRecordingData overwrites all three parameters from the URL query on every load, so
        /// values supplied as component parameters do not outlast a load.
        /// </summary>
        [Parameter]
        public string? RecordingId { get; set; }

        [Parameter]
        public string? CourseId { get; set; }

        [Parameter]
        public string? RecordingTitle { get; set; }

        #endregion Properties

        #region Initialization

        protected override async Task OnInitializedAsync()
        {
                BreadcrumbService.PageName = Localizer["Recordings"];

                BreadcrumbService.PageUrl = "/recordings";
                // The handler is attached each time the page initialises and removed in Dispose,
                // so each navigation triggers LoadDataAsync through this
                // subscription as well as through OnParametersSetAsync.
                NavManager.LocationChanged += HandleLocationChanged;

                base.OnInitialized();
        }

        #endregion Initialization

        #region Data Management

        private async Task LoadDataAsync()
        {
                // Any exception from the query, list or access calls is written to the console,
                // and the page still re-renders with whatever state was set before it.
                try
                {
                        await QueryRecordingData();
                        // When the URL names a recording, only its playback access is requested.
                        // The list shown is then the one fetched in QueryRecordingData.
                        if (!string.IsNullOrEmpty(RecordingId))
                        {
                                await GetVideoAccessAsync(RecordingId);
                                StateHasChanged();
                                return;
                        }
                        // With no recording in the URL, the current page is loaded and its first
                        // recording is selected.
                        await LoadRecordingsAsync(_currentPage);
                }
                catch (Exception ex)
                {
                        Console.WriteLine(ex);
                }

                StateHasChanged();
        }

        private async Task GetFirstRecording(IEnumerable<LiveRecordingViewModel> recordings)
        {
                // First throws on an empty sequence; the only caller checks Any before calling
                // this.
                var recording = recordings.First();
                // The selection is written back into RecordingId. Later page changes through
                // OnPageChanged therefore keep the current video until LoadDataAsync reads the URL
                // again.
                RecordingId = recording.RecordingId;
                RecordingTitle = recording.Title;
                await GetVideoAccessAsync(RecordingId);
        }

        private async Task QueryRecordingData()
        {
                var uri = new Uri(NavManager.Uri);
                // Each lookup on the parsed collection returns null when its key is absent from
                // the query string.
                NameValueCollection queryParameters = HttpUtility.ParseQueryString(uri.Query);

                RecordingId = queryParameters["recordingId"];
                CourseId = Uri.UnescapeDataString(queryParameters["courseId"]!);
                RecordingTitle = queryParameters["title"];
                // This fetch uses _pageIndex, which is 0 on the first load and afterwards the page
                // LoadRecordingsAsync last loaded.
                _liveRecordingsViewModel = await GetLiveRecordingsAsync(CourseId, _pageIndex);
        }

        private async Task LoadRecordingsAsync(int currentPage)
        {
                // Page numbers below 1 are clamped, so 0 or -3 both load page 1.
                if (currentPage < 1)
                {
                        currentPage = 1;
                }
                _pageIndex = currentPage;
                // ToList materialises the filtered query once, so Any and First below see the same
                // objects instead of re-running the projection.
                PaginatedRecordings = (await GetLiveRecordingsAsync(CourseId, currentPage)).ToList();
                _liveRecordingsViewModel = PaginatedRecordings;
                if (PaginatedRecordings.Any() && string.IsNullOrEmpty(RecordingId))
                {
                        await GetFirstRecording(PaginatedRecordings);
                }
                StateHasChanged();
        }

        private void OnPageChanged(PagerEventArgs args)
        {
                // Radzen's PageIndex is zero-based, so choosing the third page gives 2, which is
                // stored as page 3.
                _currentPage = args.PageIndex + 1;
                LoadRecordingsAsync(_currentPage);
                StateHasChanged();
        }

        private async Task<IEnumerable<LiveRecordingViewModel>> GetLiveRecordingsAsync(string? courseId, int pageIndex)
        {
                try
                {
                        // A null response body returns an empty list and leaves _totalRecordings
                        // unchanged.
                        var result = await HttpClient.GetFromJsonAsync<ResponseOfGetLiveCourseRecordings>(_externalCourseRoutes.GetLiveCourseRecordings(courseId, pageIndex));
                        if (result is null)
                        {
                                return Enumerable.Empty<LiveRecordingViewModel>();
                        }
                        // The total comes from the server's count, while the filter below works
                        // only on the items in this response.
                        _totalRecordings = result.RecordingsTotalCount;
                        // The query is lazy, so each enumeration re-creates the view models from
                        // the response list.
                        return (from x in result.LiveCourseRecordings
                                where x.Status == "ready"
                                select new LiveRecordingViewModel(x));
                }
                catch (Exception ex)
                {
                        Console.WriteLine(ex);
                        // On error an empty list is returned, which hides both the cards and the
                        // pager.
                        return [];
                }
        }

        /// <summary>
        /// Runs when the component first receives parameters and on every later parameter update,
        /// in addition to the LocationChanged path.
        /// </summary>
        protected override Task OnParametersSetAsync() => LoadDataAsync();

        #endregion Data Management

        #region Location Management

        private async Task OnLocationChanged(object sender, LocationChangedEventArgs args)
        {
                await LoadDataAsync();
        }

        /// <summary>
        /// Adapts the async handler to the event's void signature; LoadDataAsync catches its own
        /// exceptions, so none escape from that call.
        /// </summary>
        private async void HandleLocationChanged(object? sender, LocationChangedEventArgs args) => await OnLocationChanged(sender!, args);

        /// <summary>
        /// Removing the handler here stops a disposed page from reloading on later navigations.
        /// </summary>
        public void Dispose() => NavManager.LocationChanged -= HandleLocationChanged;

        #endregion Location Management

        #region Authorization

        /// <summary>
        /// Only the exact subscription names "Bronze" and "Silver" get the player and the list; the
        /// comparison is case-sensitive.
        /// </summary>
        private bool ValidRoleToAccessRecording() => new[] { "Bronze", "Silver" }.Contains(UserAuthHelper.GetUserSubscriptionName());

        #endregion Authorization

        #region Video Handling

        private async Task GetVideoAccessAsync(string recordingId)
        {
                try
                {
                        // The response's Otp and PlayBackInfo are combined into the view model
                        // that supplies the iframe source.
                        var result = await HttpClient.GetFromJsonAsync<ResponseOfGetLiveCourseRecordingAccess>(ApiRouting.ExternalCourseControllerRoutes.GetLiveCourseRecordingAccess(recordingId));
                        if (result is null)
                        {
                                // A null body keeps the previously selected video, while an
                                // exception clears it and hides the player.
                                return;
                        }
                        _selectedVideoViewModel = new VideoViewModel(result.Otp, result.PlayBackInfo);
                }
                catch (Exception ex)
                {
                        Console.WriteLine(ex);
                        _selectedVideoViewModel = null;
                }
        }

        #endregion Video Handling

        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
                builder.OpenComponent<AuthorizeView>(0);
                builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(_ => RenderAuthorizedContent));
                // Sequence 42 follows the 2–41 range used by the authorized branch.
                builder.AddAttribute(42, "NotAuthorized", (RenderFragment<AuthenticationState>)(_ => RenderLoginRequired));
                builder.CloseComponent();
        }

        private void RenderAuthorizedContent(RenderTreeBuilder builder)
        {
                // This check runs on each render of the authorized fragment, before the player or
                // the list is built.
                if (!ValidRoleToAccessRecording())
                {
                        builder.OpenElement(38, "h5");
                        builder.AddAttribute(39, "class", "text-white");
                        builder.AddContent(41, Localizer["Sorry, this page is only accessible to authorized users."].Value);
                        builder.CloseElement();
                        return;
                }

                RenderVideoPlayer(builder);
                RenderRecordingList(builder);
        }

        private void RenderVideoPlayer(RenderTreeBuilder builder)
        {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "row container portal-container");
                // Without access data the container div is still emitted, but empty.
                if (_selectedVideoViewModel != null)
                {
                        builder.OpenElement(5, "iframe");
                        builder.AddAttribute(6, "src", _selectedVideoViewModel.Source);
                        builder.AddAttribute(7, "style", "border:0;width:1653px;height:764px;border-radius:24px!important;overflow:hidden;flex-shrink: 0;");
                        builder.AddAttribute(8, "allow", "encrypted-media *;");
                        // Added without a value, so it is rendered as a boolean attribute.
                        builder.AddAttribute(9, "allowfullscreen");
                        builder.CloseElement();
                }
                builder.CloseElement();
        }

        private void RenderRecordingList(RenderTreeBuilder builder)
        {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "row mt-4 mb-4 recordings-list-container");
                // With no recordings, neither cards nor pager are rendered, only the empty
                // container.
                if (_liveRecordingsViewModel.Any())
                {
                        // Each iteration reuses sequences 15–24 and sets no key, so on re-render
                        // the cards are matched by position.
                        foreach (var recording in _liveRecordingsViewModel)
                        {
                                builder.OpenElement(15, "div");
                                builder.AddAttribute(16, "class", "col-lg-3 col-md-6 col-sm-12");
                                builder.OpenComponent<RecordingCard>(18);
                                builder.AddComponentParameter(19, "RecordingId", recording.RecordingId);
                                // The first poster's URL, or null when the recording has no
                                // posters.
                                builder.AddComponentParameter(20, "ImageSrc", recording.Posters.FirstOrDefault()?.PosterUrl);
                                // In a custom format the "/" is replaced by the current culture's
                                // date separator.
                                builder.AddComponentParameter(21, "Date", recording.UploadTime.ToString("MM/dd/yyyy"));
                                builder.AddComponentParameter(22, "Title", recording.Title);
                                builder.AddComponentParameter(23, "Description", recording.Description);
                                builder.AddComponentParameter(24, "CourseId", CourseId);
                                builder.CloseComponent();
                                builder.CloseElement();
                        }

                        RenderPager(builder);
                }
                builder.CloseElement();
        }

        private void RenderPager(RenderTreeBuilder builder)
        {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "d-flex justify-content-center");
                builder.OpenElement(28, "div");
                builder.OpenComponent<RadzenPager>(30);
                builder.AddComponentParameter(31, "class", "primary__grey");
                builder.AddComponentParameter(32, "Count", _totalRecordings);
                builder.AddComponentParameter(33, "PageSize", _pageSize);
                // At most five page-number buttons are shown at once.
                builder.AddComponentParameter(34, "PageNumbersCount", 5);
                builder.AddComponentParameter(35, "PageChanged", EventCallback.Factory.Create<PagerEventArgs>(this, OnPageChanged));
                // _currentPage is 1-based while Radzen expects a zero-based PageIndex, so the
                // value is shifted by one in both directions.
                builder.AddComponentParameter(36, "PageIndex", _currentPage - 1);
                builder.AddComponentParameter(37, "PageIndexChanged", EventCallback.Factory.Create<int>(this, value => _currentPage = value + 1));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
        }

        private void RenderLoginRequired(RenderTreeBuilder builder)
        {
                builder.OpenElement(43, "h5");
                builder.AddAttribute(44, "class", "text-white");
                builder.AddContent(46, Localizer["Login to see this page"].Value);
                builder.CloseElement();
        }

        #endregion Rendering
}
