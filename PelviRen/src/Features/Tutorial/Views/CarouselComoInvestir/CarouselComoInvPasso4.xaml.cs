/*
 * Code-behind for a content view whose whole layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views.CarouselComoInvestir
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CarouselComoInvPasso4 : ContentView
	{
		public CarouselComoInvPasso4()
		{
			// Creates the XAML-declared children; without it the view stays empty.
			InitializeComponent();
		}
	}
}
