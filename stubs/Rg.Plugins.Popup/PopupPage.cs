// Stand-in for Rg.Plugins.Popup (Rg.Plugins.Popup.Pages.PopupPage), written from the app's callers:
// HelpGovBrPage and LiConcordoTermoPage are PopupPages (XAML root with Padding) that override
// OnBackgroundClicked. Here a popup is shown as an ordinary page.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// Called when the area around the popup is tapped; true closes the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }
    }
}
