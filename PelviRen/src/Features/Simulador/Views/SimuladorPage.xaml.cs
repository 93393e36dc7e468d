/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void

using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorPage
    {
        public SimuladorPage()
        {
            // Builds the controls declared in the XAML; skipping it leaves the page empty.
            InitializeComponent();
        }
    }
}
