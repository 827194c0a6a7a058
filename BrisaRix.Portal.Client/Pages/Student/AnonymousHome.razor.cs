/*
 * Code-behind for the student home page: on first initialisation it reads from local storage
 * whether the announcement is shown and sets a single Home breadcrumb. Each time parameters are
 * set, it then loads the user's stats if a user has been cascaded in and none are loaded yet. The
 * stats view model starts as the Empty sentinel, which also acts as the "not loaded yet" flag.
 * Dismissing the announcement writes false to local storage so it stays hidden on later visits.
 * Navigating to a course reads the course id from the loaded stats.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Components.Layout;
using BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;
using BrisaRix.Portal.Client.Enums;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Shared.Requests;
using BrisaRix.Portal.Shared.Responses;
using BrisaRix.Portal.Shared.Responses.CompanyController;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Globalization;
using System.Text.Json;
using BrisaRix.Portal.Client.Components.Home;
using BrisaRix.Portal.Shared.Responses.UserController;
using Blazored.LocalStorage;
using Radzen;

namespace BrisaRix.Portal.Client.Pages.Student;

[Layout(typeof(StudentLayout))]
[Route(ClientRouting.AnonymousHomeRoute)]
public partial class AnonymousHome
{
    private readonly List<MenuBreadcrumbViewModel> _menuItems = [];
    private PremiumPlansDialogBox _premiumPlansDialogBoxRef;
    private PremiumPlansDialogBox _becomePremiumDialogBoxRef;
    private StudentSupportDialog _studentSupportDialogRef;
    private bool HasCompleteProfile { get; set; } = true;
    private int CompleteProfilePercentage = 0;
    /// <summary>
    /// Empty is compared by reference in OnParametersSetAsync; replacing it with a loaded model is
    /// what stops further stats requests.
    /// </summary>
    private IStatsViewModel ViewModel { get; set; } = StatsViewModel.Empty;
    private SurveyDialogBox _survey = new SurveyDialogBox();
    private OnboardingSurveyDialogBox _quizz = new OnboardingSurveyDialogBox();

    [Inject]
    private HttpClient HttpClient { get; init; }

    [Inject]
    private IStringLocalizer<Home> Localizer { get; set; }

    [Inject]
    private ISyncLocalStorageService LocalStorage { get; set; }

    [Inject]
    private IConfigurationSettingsProvider SettingsProvider { get; init; }

    [Inject]
    public NavigationManager NavManager { get; set; }

    [CascadingParameter]
    private ResponseOfGetUser UserProperties { get; set; }
    private PreviewVideoDialogBox _previewVideoDialogBox;
    private bool AnnouncementVisibility;
    public static readonly string LastAnnouncementDate = "announcementDate";
    public static readonly string AnnouncementVisible = "announcementVisible";
    private bool _displayCornerRibbon = false;

    protected override void OnInitialized()
    {
        // A missing key yields null, so a first-time visitor sees the announcement; only an
        // explicit false stored by DismissAnnouncement hides it.
        AnnouncementVisibility = LocalStorage.GetItem<bool?>(AnnouncementVisible) ?? true;

        try
        {
            _menuItems.Clear();
            _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Home"], "/dashboard"));
        }
        catch (Exception)
        {
        }
    }

    protected override async Task OnParametersSetAsync()
    {
        // Only a signed-in user has stats (the announcement among them); a visitor keeps the empty ones.
        if (UserProperties != null && ViewModel == StatsViewModel.Empty)
        {
            // The current culture name, such as "en-US", is passed into the stats route.
            var data = await HttpClient.GetFromJsonAsync<ResponseOfGetUserStatsData>(ApiRouting.UserControllerRoutes.GetUserInfo(CultureInfo.CurrentCulture.Name));
            // A null body leaves the Empty model in place, so the next parameter set tries the
            // request again.
            if (data is not null) ViewModel = new StatsViewModel(data);
        }
    }

    public void NavigateToCourse()
    {
        NavManager.NavigateTo(ClientRouting.CourseById(ViewModel.StatsData.CourseId));
    }

    private void DismissAnnouncement()
    {
        // Stored under the same key OnInitialized reads, so the announcement stays dismissed after
        // a reload.
        LocalStorage.SetItem(AnnouncementVisible, false);
        AnnouncementVisibility = false;
        StateHasChanged();
    }

}
