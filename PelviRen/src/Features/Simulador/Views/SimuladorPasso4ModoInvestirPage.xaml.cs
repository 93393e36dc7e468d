/*
 * Builds the page from its compiled XAML, then gives its two choice buttons (monthly contribution
 * or single application) Portuguese accessibility texts.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorPasso4ModoInvestirPage : ContentPage
    {
        public SimuladorPasso4ModoInvestirPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which assigns the XAML-named fields btnMensalmente
            // and btnAplicacaoUnica used here.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(btnMensalmente, true, "Quero investir mensalmente (aporte mensal)", "Botão");
            this.SetAutomationProperty(btnAplicacaoUnica, true, "Quero fazer uma única aplicação", "Botão");
        }
    }
}
