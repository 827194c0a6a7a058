/*
 * Tells a signed-in student that their payment succeeded, inside the student layout, and offers a
 * way back to the course list.
 */
using BrisaRix.Portal.Client.Shared.Layouts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Student.Payment;

[Layout(typeof(StudentLayout))]
[Authorize]
[Route("/payment/success")]
public partial class Success
{
    [Inject] private NavigationManager NavigationManager { get; init; } = null!;
    [Inject] private IStringLocalizer<Success> Localizer { get; set; } = null!;

    public void NavigateToCourse()
    {
        NavigationManager.NavigateTo("/courses");
    }
}
