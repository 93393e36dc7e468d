/*
 * Compiled XAML page that, both when it appears and when it disappears, sets its parent navigation
 * page's bar background to the color whose hex string is looked up under the key
 * "CorTransparente".
 */
using PelviRen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComoInvestirPage : ContentPage
    {
        public ComoInvestirPage()
        {
            // Builds the compiled XAML element tree; it must run before any element declared in
            // the XAML is used.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (this.Parent as Features.Utils.Views.TDNavigationPage).BarBackgroundColor = Color.FromHex(UtilFormatacao.GetColorHexString("CorTransparente"));
        }

        /// <summary>
        /// Applies the same color as on appearing, so the bar keeps that color after this page
        /// leaves.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (this.Parent as Features.Utils.Views.TDNavigationPage).BarBackgroundColor = Color.FromHex(UtilFormatacao.GetColorHexString("CorTransparente"));
        }
    }
}
