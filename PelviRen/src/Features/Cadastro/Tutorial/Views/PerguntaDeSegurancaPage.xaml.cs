/*
 * Code-behind for a Xamarin.Forms page whose layout is XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerguntaDeSegurancaPage : ContentPage
    {
        public PerguntaDeSegurancaPage()
        {
            // Builds the controls declared in XAML; they are null until this runs.
            InitializeComponent();
        }
    }
}
