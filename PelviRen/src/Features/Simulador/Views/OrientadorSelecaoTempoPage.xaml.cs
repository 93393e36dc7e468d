/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using PelviRen.Features.Simulador.Views.Cell;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorSelecaoTempoPage : ContentPage
    {
        public OrientadorSelecaoTempoPage()
        {
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
        }
    }
}
