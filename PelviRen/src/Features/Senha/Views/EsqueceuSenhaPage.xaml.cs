/*
 * Keeps a birth-date text entry and a date picker in step, accepting only text that parses as
 * dd/MM/yyyy in the pt-BR culture. Tapping the calendar icon loads the typed date into the picker
 * and opens it, and a picked date is written back in that format. Focus and unfocus wipe text that
 * fails to parse, and the text turns from placeholder grey to regular grey on focus.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Senha.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EsqueceuSenhaPage : ContentPage
    {
        public EsqueceuSenhaPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Each time the page appears, the entry starts empty and greyed like a placeholder.
            this.entDataNascimento.Text = string.Empty;
            Color cor = (Color) Application.Current.Resources["CorCinzaPlaceHolder"];
            this.entDataNascimento.TextColor = cor;
        }

        private void IconCalendar_Tapped(object sender, EventArgs e)
        {
            DateTime date;
            // Only a date that parses moves the picker, so "31/02/2020" fails and the picker keeps
            // its current date.
            if (!string.IsNullOrEmpty(this.entDataNascimento.Text) && DateTime.TryParseExact(this.entDataNascimento.Text, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out date))
            {
                this.dtpkDataNascimento.Date = date;
            }

            // Focusing the picker is what opens its date dialog.
            this.dtpkDataNascimento.Focus();
        }

        private void dtpkDataNascimento_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (this.dtpkDataNascimento.Date != DateTime.MinValue)
            {
                this.entDataNascimento.Text = this.dtpkDataNascimento.Date.ToString("dd/MM/yyyy");
            }
        }

        private void entDataNascimento_Focused(object sender, FocusEventArgs e)
        {
            // Leftover text that does not parse is cleared before editing starts.
            if (!string.IsNullOrEmpty(this.entDataNascimento.Text) && !DateTime.TryParseExact(this.entDataNascimento.Text, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out var _))
            {
                this.entDataNascimento.Text = string.Empty;
            }

            // The OnPlatform<Color> resource converts implicitly to Color on assignment.
            OnPlatform<Color> cor = (OnPlatform<Color>) Application.Current.Resources["CorCinzaTexto"];
            this.entDataNascimento.TextColor = cor;
        }

        private void entDataNascimento_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(this.entDataNascimento.Text))
            {
                return;
            }

            // Non-empty text that fails to parse is wiped, so "1/2/2000" is cleared because dd
            // needs two digits.
            if (!DateTime.TryParseExact(this.entDataNascimento.Text, "dd/MM/yyyy", CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out var dataNascimento))
            {
                this.entDataNascimento.Text = string.Empty;
            }
        }
    }
}
