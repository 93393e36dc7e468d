/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorResultadoPage : ContentPage
    {
        public OrientadorResultadoPage()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
