/*
 * Code-behind for a Xamarin.Forms page whose XAML holds the simulator's parameter inputs and info
 * buttons. The constructor builds the XAML tree, then passes each named control to
 * SetAutomationProperty with a Portuguese prompt that tells the user what that field or button is
 * for.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorParametrosPage : ContentPage
    {
        public SimuladorParametrosPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because that call assigns the named control fields
            // and they are still null before it runs.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(entValorRentabilidadePrefixadaTitulo, true, "Informe a Rentabilidade prefixada do título");
            this.SetAutomationProperty(ValorTxCustodiaTd, true, "Informe a Taxa de custódia");
            this.SetAutomationProperty(ValorTxAdminTd, true, "Informe a Taxa de administração");
            this.SetAutomationProperty(ValorRentabCdb, true, "Informe a Rentabilidade CDB");
            this.SetAutomationProperty(ValorRentabilidadeLciLca, true, "Informe a Rentabilidade LCI/LCA");
            this.SetAutomationProperty(ValorRentabFundoDI, true, "Informe a Rentabilidade Fundo DI");
            this.SetAutomationProperty(ValorTxAdmFundoDi, true, "Informe a Taxa de aministração do Fundo DI");
            this.SetAutomationProperty(DataResgate, true, "Informe a Data de Resgate");
            this.SetAutomationProperty(ValorExpecIpca, true, "Informe a Expectativa IPCA");
            this.SetAutomationProperty(ValorExpecSelic, true, "Informe a Expectativa Taxa SELIC");
            // Unlike the input fields above, the three info buttons also pass a fourth "Botão"
            // argument.
            this.SetAutomationProperty(btnInformacoesFundoDI, true, "Exibir informações fundo DI", "Botão");
            this.SetAutomationProperty(btnInformacoesExpectativaIPCA, true, "Exibir informações IPCA", "Botão");
            this.SetAutomationProperty(btnInformacoesExpecTaxaSelic, true, "Exibir informações fundo SELIC", "Botão");
        }
    }
}
