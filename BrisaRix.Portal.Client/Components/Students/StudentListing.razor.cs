/*
 * Lists candidate users as cards, eight per page, with filter controls above the cards and a pager
 * below them. When the component is first initialized it fetches every badge over HTTP to fill the
 * badge selector, and each time parameters are set it applies the current filters. Each control
 * writes into a private form object. ApplyFiltersAsync copies that form into the shared pagination
 * object and turns selected skill ids into skill names. GetUserListingAsync then sends the
 * URL-escaped JSON of that object to the parent's callback. The hand-built render tree shows a
 * loading placeholder while the list is null, cards when users exist, or an empty-state message.
 */
using System.Collections;
using System.Linq.Expressions;
using System.Net.Http.Json;

using BrisaRix.Portal.Client.ViewModels.Users;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.BadgesController;
using BrisaRix.Portal.Shared.Constants;
using BrisaRix.Portal.Shared.Pagination;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

using Newtonsoft.Json;

using Radzen;
using Radzen.Blazor;

using BrisaRix.Portal.Client.Shared.Layouts;

namespace BrisaRix.Portal.Client.Components.Students
{
	[Layout(typeof(CompanyLayout))]
	public class StudentListing : ComponentBase
	{
		/// <summary>
		/// Default page size for requests and the size given to the pager; page changes send the
		/// pager's Top value instead.
		/// </summary>
		public const int PageSize = 8;
		[Inject]
		public HttpClient HttpClient { get; set; }

		[Inject]
		public IStringLocalizer<StudentListing> Localizer { get; set; }

		/// <summary>
		/// Must be supplied by the parent: it receives the URL-escaped JSON filters and returns the
		/// users and total count used for cards and paging.
		/// </summary>
		[Parameter]
		public Func<string, Task<ResponseOfGetAllUsers>> GetUsersCallbackAsync { get; set; }

		/// <summary>
		/// Shared request state: page number and size are overwritten on every fetch, but filters
		/// change only in ApplyFiltersAsync, so paging keeps the last applied filters.
		/// </summary>
		public UsersFiltersPaginationParameters _filtersDto = new UsersFiltersPaginationParameters();

		public IEnumerable<UserViewModel> UsersViewModel { get; set; }

		private int Count { get; set; }
		/// <summary>
		/// True only for a non-null list with at least one user, which lets rendering tell an empty
		/// result apart from loading (null).
		/// </summary>
		private bool AreUsersLoaded => UsersViewModel?.Any() == true;
		/// <summary>
		/// Starts as Empty so that a render made while the badge request is still pending reads
		/// this value rather than null.
		/// </summary>
		private ResponseOfGetBadges _responseOfGetBadges = ResponseOfGetBadges.Empty;

		/// <summary>
		/// Holds the raw control values; skills are kept as ids and only become names when filters
		/// are applied.
		/// </summary>
		private FilterForm _filter = new();

		private class FilterForm
		{
			public string SearchCandidteValue { get; set; } = string.Empty;
			public string SearchCourseOrPathwayValue { get; set; } = string.Empty;
			/// <summary>
			/// The default must match the option that the matching selector marks as selected,
			/// which is Interesting.
			/// </summary>
			public string MatchingFilterValue { get; set; } = "Interesting";
			public List<int> SoftSkillValues { get; set; } = new();
			public List<string> BadgeValues { get; set; } = new();
			public List<int> HardSkillValues { get; set; } = new();
		}

		protected override async Task OnInitializedAsync()
		{
			_responseOfGetBadges = await HttpClient.GetFromJsonAsync<ResponseOfGetBadges>(ApiRouting.BadgesControllerRoutes.GetAllBadges());
		}

		protected override async Task OnParametersSetAsync()
		{
			// Runs after initialization and on every parameter change from the parent, so a new
			// callback refetches from page 1 with the current filters.
			await ApplyFiltersAsync();
		}

		private async Task GetUserListingAsync(int pageNumber = 1, int pageSize = PageSize)
		{
			// Setting null first makes any render during the awaited callback show the loading
			// placeholder instead of stale cards.
			UsersViewModel = null;
			_filtersDto.PageNumber = pageNumber;
			_filtersDto.PageSize = pageSize;

			var encodedFilters = GetUrlEncodedJson(_filtersDto);
			var users = await GetUsersCallbackAsync(encodedFilters);

			// The projection is deferred, so each enumeration (the Any check and the render loop)
			// creates UserViewModel objects from users.Users again.
			UsersViewModel = users.Users
				.Select(user => new UserViewModel(user));

			// Total number of matching users, not the page length; the pager derives its page
			// count from it.
			Count = users.UsersCount;
		}

		private async Task PageChangedAsync(PagerEventArgs args)
		{
			// The pager's PageIndex is zero-based while requests use 1-based pages: the second
			// pager page has PageIndex 1 and requests pageNumber 2.
			await GetUserListingAsync(args.PageIndex + 1, args.Top);
		}

		private async Task FilterSkillFromCardOnClickAsync(IEnumerable<int> skillIds)
		{
			// Replaces the technical-skill selection with the card's skills; soft skills, badges
			// and search text stay as they were.
			_filter.HardSkillValues = skillIds.ToList();
			await ApplyFiltersAsync();
			// The card calls this through a plain Func rather than an EventCallback, so no
			// automatic re-render follows; this makes the dropdown show the new selection.
			await InvokeAsync(StateHasChanged);
		}

		public async Task ChangeMatchingFilterAsync(ChangeEventArgs args)
		{
			// Interpolation turns a null value into an empty string.
			_filter.MatchingFilterValue = $"{args.Value}";
			await ApplyFiltersAsync();
		}

		public async Task ApplySearchFiltersAsync(ChangeEventArgs args)
		{
			// Wired to oninput, so every keystroke triggers a new fetch.
			_filter.SearchCandidteValue = $"{args.Value}";
			await ApplyFiltersAsync();
		}

		/// <summary>
		/// Always fetches page 1, because GetUserListingAsync is called with its defaults.
		/// </summary>
		public async Task ApplyFiltersAsync()
		{
			_filtersDto.MatchingFilterValue = _filter.MatchingFilterValue;
			_filtersDto.SearchCandidateValue = _filter.SearchCandidteValue;
			_filtersDto.SearchCourseOrPathwayValue = _filter.SearchCourseOrPathwayValue;
			_filtersDto.BadgeValues = _filter.BadgeValues;

			// Ids become names in the collection's sorted order, not in selection order; ids
			// absent from the collection are dropped. Example: selected [3] with {3: "X"} yields
			// ["X"].
			_filtersDto.SoftSkillValues = GetSelectedSkills(
				_filter.SoftSkillValues,
				SkillCollection.SoftSkills.Sort());

			_filtersDto.HardSkillValues = GetSelectedSkills(
				_filter.HardSkillValues,
				SkillCollection.HardSkills.Sort());

			await GetUserListingAsync();
		}

		/// <summary>
		/// Returns an empty sequence for a null selection; an empty selection also yields nothing,
		/// because no key matches.
		/// </summary>
		private IEnumerable<string> GetSelectedSkills(
			IEnumerable<int> selectedSkills,
			IDictionary<int, string> skillCollection)
		{
			if (selectedSkills is null)
				return Enumerable.Empty<string>();

			return skillCollection
				.Where(skill => selectedSkills.Contains(skill.Key))
				.Select(skill => skill.Value);
		}
		/// <summary>
		/// Serializes with Newtonsoft and then percent-escapes the text, so braces and quotes
		/// become %7B and %22 and the result can travel inside a URL.
		/// </summary>
		public static string GetUrlEncodedJson(UsersFiltersPaginationParameters parameters)
		{
			return Uri.EscapeDataString(JsonConvert.SerializeObject(parameters));
		}

		/// <summary>
		/// Sequence numbers are fixed literals that the renderer uses to diff; give new nodes new
		/// numbers rather than renumbering. The loop reuses 95 to 97 for each card by design.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			const string labelClass = "input-group-text main__text__color border-dark list__filters bg-black";
			const string multiSelectClass = "form-select custom-radzen-multiselect list__filters";

			builder.OpenElement(0, "div");

			builder.OpenElement(1, "div");
			builder.AddAttribute(2, "class", "row");

			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "col-6");
			builder.OpenElement(5, "div");
			builder.AddAttribute(6, "class", "input-group input-group-sm mb-3");
			builder.OpenElement(7, "span");
			builder.AddAttribute(8, "class", labelClass);
			builder.AddContent(9, Localizer["Technical Skills"].Value);
			builder.CloseElement();
			builder.OpenComponent<RadzenDropDown<List<int>>>(10);
			builder.AddAttribute(11, "AllowFiltering", true);
			builder.AddAttribute(12, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
			builder.AddAttribute(13, "Chips", true);
			// Change triggers a full filter apply, which reads _filter.HardSkillValues as kept
			// current by the ValueChanged binding.
			builder.AddAttribute(14, "Change", EventCallback.Factory.Create<object>(this, ApplyFiltersAsync));
			builder.AddAttribute(15, "Data", SkillCollection.HardSkills.Sort());
			builder.AddAttribute(16, "TextProperty", "Value");
			builder.AddAttribute(17, "ValueProperty", "Key");
			builder.AddAttribute(18, "Multiple", true);
			builder.AddAttribute(19, "AllowClear", true);
			builder.AddAttribute(20, "Placeholder", Localizer["Technical Skills"].Value);
			builder.AddAttribute(21, "class", multiSelectClass);
			// Value, ValueChanged and ValueExpression together form the two-way binding of the
			// selection to the form.
			builder.AddAttribute(22, "Value", _filter.HardSkillValues);
			builder.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<List<int>>(this, (List<int> value) => { _filter.HardSkillValues = value; }));
			builder.AddAttribute(24, "ValueExpression", (Expression<Func<List<int>>>)(() => _filter.HardSkillValues));
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(25, "div");
			builder.AddAttribute(26, "class", "col-6");
			builder.OpenElement(27, "div");
			builder.AddAttribute(28, "class", "input-group input-group-sm mb-3");
			builder.OpenElement(29, "span");
			builder.AddAttribute(30, "class", labelClass);
			builder.AddContent(31, Localizer["Soft Skills"].Value);
			builder.CloseElement();
			builder.OpenComponent<RadzenDropDown<List<int>>>(32);
			builder.AddAttribute(33, "AllowFiltering", true);
			builder.AddAttribute(34, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
			builder.AddAttribute(35, "Change", EventCallback.Factory.Create<object>(this, ApplyFiltersAsync));
			builder.AddAttribute(36, "Data", SkillCollection.SoftSkills.Sort());
			builder.AddAttribute(37, "TextProperty", "Value");
			builder.AddAttribute(38, "ValueProperty", "Key");
			builder.AddAttribute(39, "Multiple", true);
			builder.AddAttribute(40, "AllowClear", true);
			builder.AddAttribute(41, "Placeholder", Localizer["Soft Skills"].Value);
			builder.AddAttribute(42, "class", multiSelectClass);
			builder.AddAttribute(43, "Value", _filter.SoftSkillValues);
			builder.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<List<int>>(this, (List<int> value) => { _filter.SoftSkillValues = value; }));
			builder.AddAttribute(45, "ValueExpression", (Expression<Func<List<int>>>)(() => _filter.SoftSkillValues));
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();

			builder.OpenElement(46, "div");
			builder.AddAttribute(47, "class", "row");

			builder.OpenElement(48, "div");
			builder.AddAttribute(49, "class", "col-4");
			builder.OpenElement(50, "div");
			builder.AddAttribute(51, "class", "input-group input-group-sm mb-3");
			builder.AddMarkupContent(52, "<span class=\"" + labelClass + "\"><i class=\"oi oi-magnifying-glass\"></i></span>");
			builder.OpenElement(53, "input");
			builder.AddAttribute(54, "type", "text");
			builder.AddAttribute(55, "class", "form-control bg-transparent primary__grey text-white-50 list__filters");
			builder.AddAttribute(56, "placeholder", Localizer["Search by Job Title or Name"].Value);
			// oninput runs the search on each keystroke, while the onchange binder and
			// SetUpdatesAttributeName keep the value attribute in sync with the field.
			builder.AddAttribute(57, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, ApplySearchFiltersAsync));
			builder.AddAttribute(58, "value", BindConverter.FormatValue(_filter.SearchCandidteValue));
			builder.AddAttribute(59, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { _filter.SearchCandidteValue = value; }, _filter.SearchCandidteValue));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(60, "div");
			builder.AddAttribute(61, "class", "col-4");
			builder.OpenElement(62, "div");
			builder.AddAttribute(63, "class", "input-group input-group-sm mb-3");
			builder.OpenElement(64, "span");
			builder.AddAttribute(65, "class", labelClass);
			builder.AddContent(66, Localizer["Badges"].Value);
			builder.CloseElement();
			builder.OpenComponent<RadzenDropDown<List<string>>>(67);
			builder.AddAttribute(68, "AllowFiltering", true);
			builder.AddAttribute(69, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
			builder.AddAttribute(70, "Change", EventCallback.Factory.Create<object>(this, ApplyFiltersAsync));
			// Badges are listed by name in descending order. The selected values are EntityIds,
			// which are sent as BadgeValues.
			builder.AddAttribute(71, "Data", _responseOfGetBadges.Badges.OrderByDescending(badge => badge.Name));
			builder.AddAttribute(72, "TextProperty", "Name");
			builder.AddAttribute(73, "ValueProperty", "EntityId");
			builder.AddAttribute(74, "Multiple", true);
			builder.AddAttribute(75, "AllowClear", true);
			builder.AddAttribute(76, "Placeholder", Localizer["Awarded Badge"].Value);
			builder.AddAttribute(77, "class", multiSelectClass);
			builder.AddAttribute(78, "Value", _filter.BadgeValues);
			builder.AddAttribute(79, "ValueChanged", EventCallback.Factory.Create<List<string>>(this, (List<string> value) => { _filter.BadgeValues = value; }));
			builder.AddAttribute(80, "ValueExpression", (Expression<Func<List<string>>>)(() => _filter.BadgeValues));
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(81, "div");
			builder.AddAttribute(82, "class", "col-4");
			builder.OpenComponent<SelectFromEnum<FilteringCriteria>>(83);
			builder.AddAttribute(84, "BadgeText", Localizer["Matches"].Value);
			// Interesting is shown as preselected, which matches FilterForm's default
			// MatchingFilterValue.
			builder.AddAttribute(85, "IsSelectedFunc", new Func<FilteringCriteria, bool>(filter => filter == FilteringCriteria.Interesting));
			builder.AddAttribute(86, "GetDisplayValueFunc", new Func<FilteringCriteria, string>(filter =>
				filter == FilteringCriteria.Interesting
					? Localizer["Interesting"].Value
					: Localizer[filter.ToString()].Value));
			// The selected enum text goes through ChangeMatchingFilterAsync, which stores it and
			// reapplies all filters.
			builder.AddAttribute(87, "OnChange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangeMatchingFilterAsync));
			builder.CloseComponent();
			builder.CloseElement();

			builder.CloseElement();

			builder.CloseElement();

			builder.OpenElement(88, "div");
			builder.AddAttribute(89, "class", "col-lg-12");

			// A null list means a fetch is in progress; a non-empty list shows cards, and an empty
			// list shows the no-candidates message.
			if (UsersViewModel is null)
			{
				builder.OpenElement(90, "div");
				builder.AddAttribute(91, "class", "row row-cols-1 row-cols-sm-2 row-cols-md-3 row-cols-lg-3 row-cols-xl-4");
				builder.OpenComponent<LoadingUsers>(92);
				builder.CloseComponent();
				builder.CloseElement();
			}
			else if (AreUsersLoaded)
			{
				builder.OpenElement(93, "div");
				builder.AddAttribute(94, "class", "row row-cols-1 row-cols-sm-2 row-cols-md-3 row-cols-lg-3 row-cols-xl-4");
				foreach (var user in UsersViewModel)
				{
					builder.OpenComponent<UserCard>(95);
					builder.AddAttribute(96, "User", user);
					// Lets a card push its skill ids back here, which replaces the technical-skill
					// filter and refetches.
					builder.AddAttribute(97, "FilterSkillOnClickAsync", new Func<IEnumerable<int>, Task>(FilterSkillFromCardOnClickAsync));
					builder.CloseComponent();
				}
				builder.CloseElement();
			}
			else
			{
				builder.OpenComponent<NoItems>(98);
				builder.AddAttribute(99, "Message", Localizer["No candidates have been found"].Value);
				builder.AddAttribute(100, "Url", "/home");
				builder.CloseComponent();
			}

			builder.OpenElement(101, "div");
			builder.OpenComponent<RadzenPager>(102);
			builder.AddAttribute(103, "class", "primary__grey");
			// With Count 20 and PageSize 8 the pager shows three pages, with at most five
			// page-number buttons at once.
			builder.AddAttribute(104, "Count", Count);
			builder.AddAttribute(105, "PageSize", PageSize);
			builder.AddAttribute(106, "PageNumbersCount", 5);
			builder.AddAttribute(107, "PageChanged", EventCallback.Factory.Create<PagerEventArgs>(this, PageChangedAsync));
			builder.CloseComponent();
			builder.CloseElement();

			builder.CloseElement();
		}
	}
}
