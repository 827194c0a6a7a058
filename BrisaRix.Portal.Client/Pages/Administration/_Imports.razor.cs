/*
 * Declares an empty component that is restricted to Configurators and laid out with StudentLayout.
 */
using BrisaRix.Portal.Client.Shared.Layouts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.Pages.Administration
{
    [Authorize(Roles = "Configurator")]
    [Layout(typeof(StudentLayout))]
    public class _Imports : ComponentBase
    {
    }
}
