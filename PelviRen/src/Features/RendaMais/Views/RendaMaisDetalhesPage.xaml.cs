/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RendaMaisDetalhesPage : ContentPage
    {
        public RendaMaisDetalhesPage()
        {
            // Builds the XAML controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
