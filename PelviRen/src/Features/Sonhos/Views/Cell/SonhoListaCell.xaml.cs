/*
 * Defines a list cell whose XAML layout is built first, after which accessibility automation
 * properties are set on its details button.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Sonhos.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoListaCell : ViewCell
    {
        public SonhoListaCell()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because btnExibirDetalhes only exists once the XAML
            // layout has been built.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(this.btnExibirDetalhes, true, "Exibir Detalhes", "Botão");
        }
    }
}
