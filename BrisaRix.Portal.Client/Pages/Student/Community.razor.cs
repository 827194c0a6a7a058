/*
 * Code-behind for the signed-in community page; its breadcrumb list starts with a fixed
 * "Community" entry that OnInitialized replaces with a single localized welcome item.
 */
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.Shared.Layouts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;

namespace BrisaRix.Portal.Client.Pages.Student;

[Layout(typeof(StudentLayout))]
[Authorize]
public partial class Community
{
    private readonly List<MenuBreadcrumbViewModel> _menuItems = new()
    {
        new MenuBreadcrumbViewModel("Community", "/community")
    };

    [Inject]
    private IStringLocalizer<Community> Localizer { get; init; }

    [Inject]
    private IConfigurationSettingsProvider ConfigurationSettingsProvider { get; init; }

    protected override void OnInitialized()
    {
        // Clearing first keeps exactly one breadcrumb: the welcome entry, with a null link,
        // replaces the initial Community item.
        _menuItems.Clear();
        _menuItems.Add(new MenuBreadcrumbViewModel(Localizer["Welcome to the RalleMex Discord Community"], null));
    }
}
