/*
 * Code-behind for a ContentView that adds no behaviour beyond loading its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views.CarouselPorqueInvestir
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselPqInvSeguranca : ContentView
    {
        public CarouselPqInvSeguranca()
        {
            // Builds the child elements declared in XAML; omitting it leaves an empty view.
            InitializeComponent();
        }
    }
}
