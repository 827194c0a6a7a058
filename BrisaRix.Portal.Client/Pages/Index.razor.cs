/*
 * Root page for signed-in users: rendering it emits two empty wrapper elements and, during that
 * same render, asks for navigation to /home, so the page shows no content of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;

namespace BrisaRix.Portal.Client.Pages;

[Route("/")]
[Authorize]
public class Index : ComponentBase
{
    [Inject]
    private NavigationManager _navmanager { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "AutorizedView");
        builder.OpenElement(1, "Authorized");
        _navmanager.NavigateTo("/home");
        builder.CloseElement();
        builder.CloseElement();
    }
}
