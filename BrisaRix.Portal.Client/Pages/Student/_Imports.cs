/*
 * An empty component class whose only content is the StudentLayout layout attribute.
 */
using Microsoft.AspNetCore.Components;
using BrisaRix.Portal.Client.Shared.Layouts;

#nullable enable

namespace BrisaRix.Portal.Client.Pages.Student;

[Layout(typeof(StudentLayout))]
public class _Imports : ComponentBase
{

}
