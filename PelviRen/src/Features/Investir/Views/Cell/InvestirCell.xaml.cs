/*
 * A list cell that builds its compiled XAML layout and then sets automation properties on its
 * buttons through a project extension method.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestirCell : ViewCell
    {
        public InvestirCell()
        {
            // This must run before InitAutomation, because it creates the named button fields that
            // InitAutomation reads.
            InitializeComponent();

            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(btnDetalhesSimular, true, "Ver detalhes e Simular, Botão", "");
            this.SetAutomationProperty(btnAdicionarRemover, true, "", "");
            this.SetAutomationProperty(btnSimular, true, "", "");
            this.SetAutomationProperty(btnAjuda, true, "Exibir detalhes do Título, Botão", "");
            this.SetAutomationProperty(btnDetalhesSimular, true, "Ver detalhes e simular, Botão", "");
        }
    }
}
