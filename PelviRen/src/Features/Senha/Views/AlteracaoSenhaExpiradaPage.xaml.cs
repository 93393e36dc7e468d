/*
 * Code-behind for a password-change form that keeps a typed birth-date entry and a date picker in
 * step. The calendar icon copies parseable typed text into the picker and opens it, and a picked
 * date is written back as dd/MM/yyyy. Text failing that exact pt-BR format is cleared when the
 * entry gains or loses focus. The save button is enabled and restyled only while all four entries
 * hold text, checked in the text-changed handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Senha.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlteracaoSenhaExpiradaPage : ContentPage
    {
        public AlteracaoSenhaExpiradaPage()
        {
            InitializeComponent();
            // Starts empty in the placeholder grey; focusing the entry switches it to the normal
            // text colour.
            entDataNascimento.Text = string.Empty;
            entDataNascimento.TextColor = (Color)Application.Current.Resources["CorCinzaPlaceHolder"];
        }

        private void IconCalendar_Tapped(object sender, EventArgs e)
        {
            // Current-culture TryParse is looser than the exact dd/MM/yyyy check in the focus
            // handlers, so text accepted here may still be cleared there.
            var dataNascimentoEhValida = DateTime.TryParse(entDataNascimento.Text, out DateTime dataNascimento);
            if (!string.IsNullOrEmpty(entDataNascimento.Text) && dataNascimentoEhValida)
            {
                dtpkDataNascimento.Date = dataNascimento;
            }

            dtpkDataNascimento.Focus();
        }

        private void dtpkDataNascimento_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Skips the default MinValue so an unset date is never written into the entry.
            if (dtpkDataNascimento.Date != DateTime.MinValue)
            {
                entDataNascimento.Text = dtpkDataNascimento.Date.ToString("dd/MM/yyyy");
            }
        }

        private void entDataNascimento_Focused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(entDataNascimento.Text))
            {
                // Exact pt-BR format: "31/12/1990" passes, while "31/12/90" or "1990-12-31" fails
                // and empties the entry.
                var dataNascimentoEhValida = DateTime.TryParseExact(entDataNascimento.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.GetCultureInfo("pt-BR"), System.Globalization.DateTimeStyles.None, out DateTime dataNascimento);
                if (!dataNascimentoEhValida)
                {
                    entDataNascimento.Text = string.Empty;
                }
            }

            // This resource is read as OnPlatform<Color> and converted to Color, unlike the direct
            // Color cast used in the constructor.
            entDataNascimento.TextColor = (Color)(OnPlatform<Color>)Application.Current.Resources["CorCinzaTexto"];
        }

        private void entDataNascimento_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(entDataNascimento.Text))
            {
                return;
            }

            var dataNascimentoEhValida = DateTime.TryParseExact(entDataNascimento.Text, "dd/MM/yyyy", System.Globalization.CultureInfo.GetCultureInfo("pt-BR"), System.Globalization.DateTimeStyles.None, out DateTime dataNascimento);
            if (!dataNascimentoEhValida)
            {
                entDataNascimento.Text = string.Empty;
            }
        }

        private void entConfirmarSenha_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Returns if any entry reference is still null, so an early event cannot throw; the
            // button keeps its current state.
            if (entDataNascimento is null || entConfirmarSenha is null || entNovaSenha is null || entSenhaAtual is null)
            {
                return;
            }

            // Whitespace-only text counts as filled, since only null or empty fails.
            if (!string.IsNullOrEmpty(entConfirmarSenha.Text) && !string.IsNullOrEmpty(entNovaSenha.Text) && !string.IsNullOrEmpty(entSenhaAtual.Text) && !string.IsNullOrEmpty(entDataNascimento.Text))
            {
                SetButtonEnabled(true);
                return;
            }

            SetButtonEnabled(false);
        }

        /// <summary>
        /// Sets IsEnabled together with all three colours so the button's look always matches its
        /// state.
        /// </summary>
        private void SetButtonEnabled(bool isEnabled)
        {
            if (isEnabled)
            {
                btnSalvar.IsEnabled = true;
                btnSalvar.TextColor = (Color)App.Current.Resources["CorBranca"];
                btnSalvar.BackgroundColor = (Color)App.Current.Resources["CorBotaoPrimario"];
                btnSalvar.BorderColor = (Color)App.Current.Resources["CorVerdeSelecionado"];
            }
            else
            {
                btnSalvar.IsEnabled = false;
                btnSalvar.TextColor = (Color)App.Current.Resources["CorGraniteGray"];
                btnSalvar.BackgroundColor = (Color)App.Current.Resources["CorBotaoDesabilitado"];
                btnSalvar.BorderColor = (Color)App.Current.Resources["CorQuickSilver"];
            }
        }
    }
}
