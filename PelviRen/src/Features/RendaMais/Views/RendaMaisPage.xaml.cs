/*
 * A Xamarin.Forms page whose XAML is compiled at build time and loaded when it is constructed.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RendaMaisPage : ContentPage
	{
        public RendaMaisPage()
        {
            // Builds the controls declared in the XAML, so the page shows nothing without this
            // call.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
