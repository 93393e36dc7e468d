/*
 * Code-behind for one of the slides listed in PorqueInvestirViewModel.CarouselItems; the
 * constructor only loads its XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views.CarouselPorqueInvestir
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselPqInvAcessivel : ContentView
    {
        public CarouselPqInvAcessivel()
        {
            InitializeComponent();
        }
    }
}
