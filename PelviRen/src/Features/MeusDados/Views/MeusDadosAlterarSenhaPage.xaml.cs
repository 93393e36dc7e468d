/*
 * Code-behind for a password-change page: the Alterar button is enabled and restyled only when the
 * current, new and confirmation password entries all hold text. The text-change handler checks the
 * three entries and passes the result to SetButtonEnabled, which sets the button's state and
 * colors.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.MeusDados.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]	
	public partial class MeusDadosAlterarSenhaPage : ContentPage
	{
		public MeusDadosAlterarSenhaPage()
		{
			InitializeComponent();
		}

        private void entConfirmarSenha_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Does nothing while any entry reference is still null, leaving the button as it was.
            if (entConfirmarSenha != null && entNovaSenha != null && entSenhaAtual != null)
            {
                // Only null or empty text counts as missing, so whitespace-only input still
                // enables the button.
                if (!string.IsNullOrEmpty(entConfirmarSenha.Text) && !string.IsNullOrEmpty(entNovaSenha.Text) && !string.IsNullOrEmpty(entSenhaAtual.Text))
                {
                    SetButtonEnabled(true);
                }
                else
                {
                    SetButtonEnabled(false);

                }
            }
        }

        /// <summary>
        /// Both branches set all four properties, so each call fully replaces the previous look.
        /// Every resource key must exist and hold a Color, or the lookup or cast fails.
        /// </summary>
        private void SetButtonEnabled(bool isEnabled)
        {

            if (isEnabled)
            {
                btnAlterar.IsEnabled = true;
                btnAlterar.TextColor = (Color)Application.Current.Resources["CorBranca"];
                btnAlterar.BackgroundColor = (Color)Application.Current.Resources["CorBotaoPrimario"];
                btnAlterar.BorderColor = (Color)Application.Current.Resources["CorVerdeSelecionado"];

            }
            else
            {
                btnAlterar.IsEnabled = false;
                btnAlterar.TextColor = (Color)Application.Current.Resources["CorGraniteGray"];
                btnAlterar.BackgroundColor = (Color)Application.Current.Resources["CorBotaoDesabilitado"];
                btnAlterar.BorderColor = (Color)Application.Current.Resources["CorQuickSilver"];
            }
        }
    }
}
