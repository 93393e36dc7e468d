/*
 * Code-behind for a compiled XAML page that loads its layout, then applies an automation property
 * to lvCupom.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorSelecaoCupomPage : ContentPage
    {
        public OrientadorSelecaoCupomPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which assigns lvCupom from the XAML; otherwise
            // lvCupom is still null.
            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(lvCupom, true, "", "");
        }
    }
}
