/*
 * Xamarin.Forms page whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RendaMaisConfirmadoPage : ContentPage
	{
		public RendaMaisConfirmadoPage()
		{
			InitializeComponent();
		}
	}
}
