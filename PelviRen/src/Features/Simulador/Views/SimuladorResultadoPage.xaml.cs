using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorResultadoPage : ContentPage
    {
        /// <summary>
        /// Projected result of a simulation; Prism's AutowireViewModel in the XAML sets the binding
        /// context.
        /// </summary>
        public SimuladorResultadoPage()
        {
            InitializeComponent();
        }
    }
}
