/*
 * Builds a page from its compiled XAML and then passes six of its named buttons, each with a text
 * label, to an automation helper.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorSelecaoSonhoPage : ContentPage
    {
        public OrientadorSelecaoSonhoPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because that call assigns the named button fields;
            // before it they are null.
            InitAutomation();
        }
        private void InitAutomation()
        {
            // Every call passes this page, one button, true, a label ending in "Botão", and an
            // empty string.
            UIElementExtension.SetAutomationProperty(this, btnSoQueroInvestir, true, "Só quero investir, Botão", "");
            UIElementExtension.SetAutomationProperty(this, btnReservaEmergencia, true, "Reserva de emergência, Botão", "");
            UIElementExtension.SetAutomationProperty(this, btnAutomovel, true, "Automóvel, Botão", "");
            UIElementExtension.SetAutomationProperty(this, btnEstudos, true, "Estudos, Botão", "");
            UIElementExtension.SetAutomationProperty(this, btnImovel, true, "Imóvel, Botão", "");
            UIElementExtension.SetAutomationProperty(this, btnAposentadoria, true, "Aposentadoria, Botão", "");
        }
    }
}
