/*
 * Code-behind for a compiled XAML page that, once its layout is built, passes two named controls
 * to the SetAutomationProperty extension.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorPasso2ResultadoPage : ContentPage
    {
        public OrientadorPasso2ResultadoPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the XAML-named fields fntIconeIndique
            // and lvOrientadorTitulos.
            InitAutomation();

        }
        private void InitAutomation()
        {
            this.SetAutomationProperty(fntIconeIndique, true, "Indique, Botão", "");
            this.SetAutomationProperty(lvOrientadorTitulos, true, "", "");

        }
    }
}
