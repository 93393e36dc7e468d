/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SimuladorDetalhesPage : ContentPage
	{
		public SimuladorDetalhesPage()
		{
			// Builds the XAML-declared controls, so it must run before any of them are touched.
			InitializeComponent();
		}
	}
}
