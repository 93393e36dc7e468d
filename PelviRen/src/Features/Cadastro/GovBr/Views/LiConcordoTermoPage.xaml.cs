/*
 * Popup page, laid out by its compiled XAML, that stays open when the background outside it is
 * tapped.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.GovBr.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiConcordoTermoPage : PopupPage
    {
        public LiConcordoTermoPage()
        {
            InitializeComponent();
        }

        //// BackgroundClosing
        protected override bool OnBackgroundClicked()
        {
            // Returning false makes the popup library ignore background taps instead of closing.
            return false;
        }
    }
}
