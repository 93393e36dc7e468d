/*
 * A ViewCell that loads its compiled XAML layout, then applies automation properties to its
 * btnAbrirAgendamento button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelviRen.Extensions;

namespace PelviRen.Features.Consulta.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaAgendamentoCell : ViewCell
    {
        public ConsultaAgendamentoCell()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns btnAbrirAgendamento from the XAML;
            // before that the field is still null.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(btnAbrirAgendamento, true, "Ao clicar na tela levará aos detalhes da operação", "");
        }
    }
}
