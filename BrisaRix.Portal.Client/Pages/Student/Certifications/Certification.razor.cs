/*
 * Authorized page for one program, chosen by the programUuid route value and built on
 * ProgramPageBase; this class only sets its breadcrumb.
 */
#region

using BrisaRix.Portal.Client.Components.Programs;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Client.ViewModels;

#endregion

namespace BrisaRix.Portal.Client.Pages.Student.Certifications;

[Authorize]
[Layout(typeof(StudentLayout))]
[Route("/certifications/{programUuid}")]
public partial class Certification : ProgramPageBase
{
    /// <summary>
    /// OnInitialized replaces this unlocalized default with a localized entry that has the same
    /// link.
    /// </summary>
    protected override List<MenuBreadcrumbViewModel> MenuItems { get; init; } =
    [
        new("Certifications", "/certifications")
    ];

    [Inject]
    private IStringLocalizer<Certification> Localizer { get; set; } = null!;

    protected override void OnInitialized()
    {
        MenuItems.Clear();
        MenuItems.Add(new MenuBreadcrumbViewModel(Localizer["Certifications"], "/certifications"));
    }
}
