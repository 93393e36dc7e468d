/*
 * Builds a year and month selection page whose constructor loads the XAML layout and then applies
 * automation settings to its two filter buttons and two pickers.
 */
using PelviRen.Extensions;
using Xamarin.Forms;

namespace PelviRen.Features.Extrato.Views
{
    public partial class SelecaoAnoMesPage : ContentPage
    {
        public SelecaoAnoMesPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the named buttons and pickers it uses
            // are created by the XAML load.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(btnFiltroLimpar, true, "", "");
            this.SetAutomationProperty(btnFiltroAplicar, true, "", "");
            // The pickers get text telling the user to drag up or down and then confirm with OK,
            // while the two buttons above pass empty strings for both texts.
            this.SetAutomationProperty(pickerFiltroAno, true, "Arraste para Cima/Baixo para selecionar a opção desejada", "Depois selecione OK para confirmar");
            this.SetAutomationProperty(pickerFiltroMes, true, "Arraste para Cima/Baixo para selecionar a opção desejada", "Depois selecione OK para confirmar");
        }
    }
}
