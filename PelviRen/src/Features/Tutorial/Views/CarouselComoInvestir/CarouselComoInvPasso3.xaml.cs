/*
 * Code-behind for a content view that only loads its layout from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views.CarouselComoInvestir
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CarouselComoInvPasso3 : ContentView
	{
		public CarouselComoInvPasso3()
		{
			// Builds the elements declared in the XAML markup.
			InitializeComponent();
		}
	}
}
