using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.GovBr.CustomRenderers
{
    /// <summary>
    /// Logo header at the top of the blue registration pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomGovBrCabecalho : ContentView
    {
        public CustomGovBrCabecalho()
        {
            InitializeComponent();
        }
    }
}
