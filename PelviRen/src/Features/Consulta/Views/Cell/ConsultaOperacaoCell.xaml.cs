/*
 * List cell that loads its XAML layout, then passes its button to the SetAutomationProperty
 * extension with a descriptive text.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Consulta.Views.Cell
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConsultaOperacaoCell : ViewCell
	{
		public ConsultaOperacaoCell()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which assigns btnAbrirOperacao.
			InitAutomation();
		}

		void InitAutomation()
        {
			this.SetAutomationProperty(btnAbrirOperacao, true, "Ao clicar na tela levará aos detalhes do agendamento", "");
        }
	}
}
