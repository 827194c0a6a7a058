/*
 * Shows one course event and, on click, navigates to the live-course route built from the course's
 * Id.
 */
using BrisaRix.Portal.Client.Pages.Student.Events;
using BrisaRix.Portal.Client.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Events;

public partial class EventCard : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; init; }
    [Inject] private IStringLocalizer<EventCard> Localizer { get; init; }

    [Parameter] public Pages.Student.Events.Events.EventCourseModel Course { get; set; }

    private void NavigateToCourse()
    {
        // A null or empty Id leaves the click without effect instead of building a route from it.
        if (!string.IsNullOrEmpty(Course.Id))
        {
            NavManager.NavigateTo(ClientRouting.LiveCourseById(Course.Id));
        }
    }
}
