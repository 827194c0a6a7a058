using Bunit;

namespace BrisaRix.Portal.Tests.Support;

/// <summary>
/// The pages' HttpClient handler: a request made on the renderer's dispatcher is answered only
/// after the dispatcher's current work (a render batch and its OnAfterRenderAsync calls), as fetch
/// always is in the browser. Over loopback on a busy machine the stand-in's answer can already be
/// in when the client reads it, and the page's await then goes on inside the batch that started
/// it: Home's OnAfterRenderAsync shows a DialogBox before that dialog's own OnAfterRenderAsync of
/// the same batch has run, which then focuses a div that was never rendered and throws.
/// </summary>
public sealed class FetchLikeHandler(BunitContext context, HttpMessageHandler? inner = null) : DelegatingHandler(inner ?? new HttpClientHandler())
{
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (context.Renderer.Dispatcher.CheckAccess())
        {
            await Task.Yield();
        }
        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }
}
