/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Inicio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InicioOrientadorSimuladorPage : ContentPage
    {
        public InicioOrientadorSimuladorPage()
        {
            // Builds the XAML-declared controls; named elements are null until this call
            // completes.
            InitializeComponent();
        }
    }
}
