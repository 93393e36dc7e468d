/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Mvvm;

namespace PelviRen.Features.Cadastro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AindaNaoSouCadastradoPage : ContentPage
    {
        public AindaNaoSouCadastradoPage()
        {
            // Builds the XAML-declared elements; named controls stay null until this call.
            InitializeComponent();
        }
    }
}
