using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Consulta.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConsultaTaxaSemestralPage : ContentPage
	{
		public ConsultaTaxaSemestralPage ()
		{
			// No BindingContext is set here; Prism autowires the view model from the XAML.
			InitializeComponent ();
		}
	}
}
