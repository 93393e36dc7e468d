/*
 * Loads the page layout from its XAML, then hands each of its two buttons to the
 * SetAutomationProperty extension with a flag and a spoken label.
 */
using PelviRen.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SimuladorPasso2PerguntasPage : ContentPage
    {
        public SimuladorPasso2PerguntasPage()
        {
            InitializeComponent();
            // This call must follow InitializeComponent, because the buttons it configures are
            // created by the XAML load and are null before it.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(this.btnInvestirNoFuturo, true, "Quanto quero investir hoje, Botão", "");
            this.SetAutomationProperty(this.btnResgatarNoFuturo, true, "Quanto quero resgatar no futuro, Botão", "");

        }
    }
}
