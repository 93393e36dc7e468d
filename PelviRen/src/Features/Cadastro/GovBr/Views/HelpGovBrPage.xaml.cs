/*
 * Help popup built from compiled XAML that ignores taps on its background.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.GovBr.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpGovBrPage : PopupPage
    {
        public HelpGovBrPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when the area outside it is tapped.
            return false;
        }
    }
}
