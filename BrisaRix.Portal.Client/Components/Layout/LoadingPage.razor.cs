using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Client.Components.Layout
{
	public partial class LoadingPage
	{
	}
}
