/*
 * Shows a dialog box whose pricing action moves the user, client-side, to the home page's upgrade
 * tab.
 */
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace BrisaRix.Portal.Client.Components.ComponentDialogBox
{
    public partial class CourseUnlockContentDialogBox: ComponentBase
    {
        [Inject] private NavigationManager Navigation { get; set; }
        
        /// <summary>
        /// Assigned from the rendered DialogBox reference, so Show works only after the first
        /// render.
        /// </summary>
        private DialogBox _dialogBox = null!;

        // Shows the popup
        public void Show()
        {
            _dialogBox.Show();
        }

        private void NavigateToPricing()
        {
            // Keeps the current page in history and avoids a full page reload.
            Navigation.NavigateTo(ClientRouting.HomeWithUpgradeTabRoute, replace: false, forceLoad: false);
        }
    }
}
