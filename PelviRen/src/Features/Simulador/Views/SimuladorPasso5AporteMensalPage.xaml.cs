/*
 * Code-behind for a Xamarin.Forms page that only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorPasso5AporteMensalPage : ContentPage
    {
        public SimuladorPasso5AporteMensalPage()
        {
            // Without this call, the controls declared in XAML are never created.
            InitializeComponent();
        }
    }
}
