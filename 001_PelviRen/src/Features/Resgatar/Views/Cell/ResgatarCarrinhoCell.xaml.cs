using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarCarrinhoCell : StackLayout
    {
        public ResgatarCarrinhoCell()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the named buttons exist only once the XAML
            // loads.
            InitAutomation();
        }

        void InitAutomation()
        {
            // Each control is marked accessible with a spoken label; the trailing ", Botão" makes
            // screen readers announce the control type, since a StackLayout child gives no role of
            // its own.
            this.SetAutomationProperty(btnAumentarQuantidade, true, "Aumentar quantidade, Botão");
            this.SetAutomationProperty(btnDiminuirQuantidade, true, "Diminuir quantidade, Botão");
            this.SetAutomationProperty(btnRemover,            true, "Remover Item, Botão");
            this.SetAutomationProperty(btnResgatarTudo,       true, "Resgatar Tudo, Botão");
        }
    }
}
