/*
 * Xamarin.Forms page code-behind that loads its XAML layout and then passes the lvRemuneracao
 * element to the SetAutomationProperty extension.
 */
using PelviRen.Extensions;
using Xamarin.Forms;

namespace PelviRen.Features.Simulador.Views
{
    public partial class OrientadorSelecaoRemuneracaoPage : ContentPage
    {
        public OrientadorSelecaoRemuneracaoPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which assigns the lvRemuneracao field from the
            // XAML; before that call the field is null.
            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(lvRemuneracao);
        }
    }
}
