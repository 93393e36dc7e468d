/*
 * Xamarin.Forms page whose layout and controls come entirely from its XAML, compiled at build
 * time.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorPasso3InvestirPage : ContentPage
    {
        public SimuladorPasso3InvestirPage()
        {
            // Builds the XAML-defined elements; they are unavailable until this call runs.
            InitializeComponent();
        }
    }
}
