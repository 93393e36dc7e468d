/*
 * Code-behind for a ContentView with no logic of its own; its content comes from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views.CarouselComoInvestir
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselComoInvPasso2 : ContentView
    {
        public CarouselComoInvPasso2()
        {
            // Creates the markup's elements, which the XamlCompilation attribute compiles at build
            // time.
            InitializeComponent();
        }
    }
}
