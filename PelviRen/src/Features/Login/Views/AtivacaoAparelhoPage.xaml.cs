/*
 * Recolors the hosting navigation bar each time this Xamarin.Forms page appears, using hex colors
 * looked up by key.
 */
using Xamarin.Forms;

namespace PelviRen.Features.Login.Views
{
    public partial class AtivacaoAparelhoPage : ContentPage
    {
        public AtivacaoAparelhoPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The page must sit directly inside a TDNavigationPage; otherwise the as-cast yields
            // null and the next line throws.
            var navigationPage = Parent as PelviRen.Features.Utils.Views.TDNavigationPage;
            navigationPage.BarBackgroundColor = Color.FromHex(PelviRen.Utils.UtilFormatacao.GetColorHexString("CorToolbarEscura"));
            navigationPage.BarTextColor = Color.FromHex(PelviRen.Utils.UtilFormatacao.GetColorHexString("CorBranca"));
        }
    }
}
