/*
 * Code-behind that only builds the statement page from XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RendaMaisExtratoPage
    {
        public RendaMaisExtratoPage()
        {
            InitializeComponent();
        }
    }
}
