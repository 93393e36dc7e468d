/*
 * Login page that asks for a CPF and enables the Continue button only when the entry holds exactly
 * 14 characters. Each text change re-evaluates the length and restyles the button from application
 * color resources. While the page is shown, it tints its parent navigation bar dark and restores
 * it on leaving.
 */
using PelviRen.Extensions;
using PelviRen.Features.Utils.Views;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Features.Login.Views
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the XAML-created entCpfUsuario and btnEntrar
            // fields are only assigned there.
            InitAutomation();
        }
        void entCpfUsuario_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an exact length of 14 enables the button; null text, 13 or 15 characters all
            // disable it.
            if (entCpfUsuario != null &&
                entCpfUsuario.Text != null &&
                entCpfUsuario.Text.Length == 14)
            {
                SetButtonEnabled(true);
            }
            else
            {
                SetButtonEnabled(false);
            }
        }

        protected override void OnAppearing()
        {
            // Requires the direct parent to be a TDNavigationPage; otherwise the cast yields null
            // and setting the color throws.
            base.OnAppearing();
            (this.Parent as TDNavigationPage).BarBackgroundColor = Color.FromHex(UtilFormatacao.GetColorHexString("CorToolbarEscura"));
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var navigationPage = (this.Parent as TDNavigationPage);

            // Clears the dark background set in OnAppearing and keeps the bar text in the dark
            // toolbar color.
            navigationPage.BarBackgroundColor = Color.Transparent;
            navigationPage.BarTextColor = Color.FromHex(UtilFormatacao.GetColorHexString("CorToolbarEscura"));
        }
        private void SetButtonEnabled(bool isEnabled)
        {
            // Each branch sets all four properties, so any toggle fully replaces the previous
            // look; a missing resource key throws.
            if (isEnabled)
            {
                btnEntrar.IsEnabled = true;
                btnEntrar.TextColor = (Color)Application.Current.Resources["CorBranca"];
                btnEntrar.BackgroundColor = (Color)Application.Current.Resources["CorBotaoPrimario"];
                btnEntrar.BorderColor = (Color)Application.Current.Resources["CorVerdeSelecionado"];
            }
            else
            {
                btnEntrar.IsEnabled = false;
                btnEntrar.TextColor = (Color)Application.Current.Resources["CorGraniteGray"];
                btnEntrar.BackgroundColor = (Color)Application.Current.Resources["CorBotaoDesabilitado"];
                btnEntrar.BorderColor = (Color)Application.Current.Resources["CorQuickSilver"];
            }
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(this.entCpfUsuario, true, "Campo de texto para CPF");
            this.SetAutomationProperty(this.btnEntrar, true, "Continuar");
        }
    }
}
