/*
 * Code-behind for a consultation filter page that pairs each date text entry with a date picker
 * and formats the picked date into it. The constructor clears both entries and then registers
 * accessibility settings for the pickers and buttons.
 */
using System;
using PelviRen.Extensions;
using Xamarin.Forms;

namespace PelviRen.Features.Consulta.Views
{
    public partial class ConsultaFiltroPage : ContentPage
    {
        public ConsultaFiltroPage()
        {
            InitializeComponent();

            // Both date fields start blank, so no date shows until one is picked.
            this.entDataInicial.Text = string.Empty;
            this.entDataFinal.Text = string.Empty;

            InitAutomation();
        }

        private void IconCalendarInicial_Tapped(object sender, EventArgs e)
        {
            // Focusing the date picker is how the calendar icon opens its selection dialog.
            this.dpkDataInicial.Focus();
        }

        private void dpkDataInicial_DateSelected(object sender, DateChangedEventArgs e)
        {
            // A minimum-value date is never written into the entry.
            if (this.dpkDataInicial.Date != DateTime.MinValue)
            {
                // The "/" in this format takes the current culture's date separator.
                this.entDataInicial.Text = this.dpkDataInicial.Date.ToString("dd/MM/yyyy");
            }
        }

        private void IconCalendarFinal_Tapped(object sender, EventArgs e)
        {
            this.dpkDataFinal.Focus();
        }

        private void dpkDataFinal_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (this.dpkDataFinal.Date != DateTime.MinValue)
            {
                this.entDataFinal.Text = dpkDataFinal.Date.ToString("dd/MM/yyyy");
            }
        }

        private void InitAutomation()
        {
            // The two pickers get identical instructions; the buttons below pass an empty last
            // argument.
            this.SetAutomationProperty( this.pickerIntituicoes, true, "Arraste para Cima/Baixo para selecionar a opção desejada", "Depois selecione OK para confirmar");
            this.SetAutomationProperty( this.pckOperacoes, true, "Arraste para Cima/Baixo para selecionar a opção desejada", "Depois selecione OK para confirmar");
            this.SetAutomationProperty( this.btnFiltroAplicar, true, "Aplicar Filtro", "");
            this.SetAutomationProperty( this.btnFiltroLimpar, true, "Limpar Filtro", "");
        }
    }
}
