/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EscolhaCorretoraPage : ContentPage
    {
        public EscolhaCorretoraPage()
        {
            // Builds the XAML-defined controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
