/*
 * Code-behind for a ContentView that only loads the layout declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views.CarouselPorqueInvestir
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselPqInvComodidade : ContentView
    {
        public CarouselPqInvComodidade()
        {
            // Must run in the constructor, or no XAML content is attached to this view.
            InitializeComponent();
        }
    }
}
