/*
 * Empty component base that carries the Company role requirement and CompanyLayout for this
 * folder.
 */
using BrisaRix.Portal.Client.Shared.Layouts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.Pages.Company;

[Authorize(Roles = "Company")]
[Layout(typeof(CompanyLayout))]
public class _Imports : ComponentBase
{
}
