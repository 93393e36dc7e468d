/*
 * Code-behind for a Xamarin.Forms content page whose layout is declared in XAML compiled at build
 * time.
 */
using PelviRen.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.GovBr.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtimaNoticiaPage : ContentPage
    {
        public OtimaNoticiaPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
