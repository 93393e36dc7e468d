/*
 * Code-behind for a Xamarin.Forms page: the constructor loads the XAML-defined controls, then
 * passes each named control to the SetAutomationProperty extension with a flag and two text
 * values.
 */
using Prism.Behaviors;
using PelviRen.Behaviors;
using PelviRen.CustomRenderers;
using PelviRen.Features.Sonhos.Views.Cell;
using Xamarin.Forms;
using PelviRen.Converters;
using PelviRen.Extensions;
namespace PelviRen.Features.Sonhos.Views
{
	public partial class SonhoInclusaoPage : global::Xamarin.Forms.ContentPage
	{

		public SonhoInclusaoPage ()
		{
			InitializeComponent ();
			// Must run after InitializeComponent, because the named control fields it uses are
			// assigned there.
			InitAutomation ();
		}


		void InitAutomation()
		{
			this.SetAutomationProperty(tbInfoCadastroSonho, true, "Como cadastrar um Sonho", "Botão");
			// The entries, button and list get empty strings for both text values; only the info
			// item and picker get Portuguese text.
			this.SetAutomationProperty(entNomeSonho, true, "", "");
			this.SetAutomationProperty(entMetaSonho, true, "", "");
			this.SetAutomationProperty(btnSalvar, true, "", "");
			this.SetAutomationProperty(lvMeusSonhos, true, "", "");
			this.SetAutomationProperty(pckInstituicaoFinanceira, true, "Arraste para Cima/Baixo para selecionar a opção desejada", "Depois selecione OK para confirmar");
		
		}
	}
}
