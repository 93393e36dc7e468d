using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestirPage : ContentPage
    {
        public InvestirPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            InitAutomation();
        }

        void InitAutomation()
        {
            // Every control in this file gets an empty label argument; the cart button and the
            // filters also get a description.
            this.SetAutomationProperty(btnCarrinho, availableForTest: true, fixingDescription: "Ver Carrinho, Botão", fixingLabel: "");

            this.SetAutomationProperty(lvTitulosInvestir, availableForTest: true, fixingDescription: "", fixingLabel: "");

            this.SetAutomationProperty(btnTipoTituloTodos, availableForTest: true, fixingDescription: "Filtrar por todos os Títulos, Selecionado", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloSelic, availableForTest: true, fixingDescription: "Filtrar por SELIC", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloPrefixado, availableForTest: true, fixingDescription: "Filtrar por PREFIXADO", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloInflacao, availableForTest: true, fixingDescription: "Filtrar por Inflação", fixingLabel: "");
        }

        void btnTipoTituloTodos_Clicked(object sender, System.EventArgs e)
        {
            this.SetAutomationProperty(btnTipoTituloTodos, availableForTest: true, fixingDescription: "Filtrar por todos os Títulos, Selecionado", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloSelic, availableForTest: true, fixingDescription: "Filtrar por SELIC", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloPrefixado, availableForTest: true, fixingDescription: "Filtrar por PREFIXADO", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloInflacao, availableForTest: true, fixingDescription: "Filtrar por Inflação", fixingLabel: "");
        }

        /// <summary>
        /// Same four-call pattern, with the suffix on SELIC only.
        /// </summary>
        void btnTipoTituloSelic_Clicked(object sender, System.EventArgs e)
        {
            this.SetAutomationProperty(btnTipoTituloTodos, availableForTest: true, fixingDescription: "Filtrar por todos os Títulos", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloSelic, availableForTest: true, fixingDescription: "Filtrar por SELIC, Selecionado", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloPrefixado, availableForTest: true, fixingDescription: "Filtrar por PREFIXADO", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloInflacao, availableForTest: true, fixingDescription: "Filtrar por Inflação", fixingLabel: "");
        }

        /// <summary>
        /// Same four-call pattern, with the suffix on PREFIXADO only.
        /// </summary>
        void btnTipoTituloPrefixado_Clicked(object sender, System.EventArgs e)
        {
            this.SetAutomationProperty(btnTipoTituloTodos, availableForTest: true, fixingDescription: "Filtrar por todos os Títulos", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloSelic, availableForTest: true, fixingDescription: "Filtrar por SELIC", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloPrefixado, availableForTest: true, fixingDescription: "Filtrar por PREFIXADO, Selecionado", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloInflacao, availableForTest: true, fixingDescription: "Filtrar por Inflação", fixingLabel: "");
        }

        /// <summary>
        /// Same pattern, with the suffix on Inflação only. Adding another filter means adding its
        /// call to every handler and to InitAutomation.
        /// </summary>
        void btnTipoTituloInflacao_Clicked(object sender, System.EventArgs e)
        {
            this.SetAutomationProperty(btnTipoTituloTodos, availableForTest: true, fixingDescription: "Filtrar por todos os Títulos", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloSelic, availableForTest: true, fixingDescription: "Filtrar por SELIC", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloPrefixado, availableForTest: true, fixingDescription: "Filtrar por PREFIXADO", fixingLabel: "");
            this.SetAutomationProperty(btnTipoTituloInflacao, availableForTest: true, fixingDescription: "Filtrar por Inflação, Selecionado", fixingLabel: "");
        }
    }
}
