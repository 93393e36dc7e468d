/*
 * Code-behind for a ContentView whose visible content is entirely described by its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views.CarouselPorqueInvestir
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselPqInvRentabilidade : ContentView
    {
        public CarouselPqInvRentabilidade()
        {
            // Loads the compiled XAML; any named elements exist only after this call returns.
            InitializeComponent();
        }
    }
}
