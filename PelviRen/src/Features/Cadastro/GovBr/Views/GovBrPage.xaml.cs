using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.GovBr.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GovBrPage : ContentPage
    {
        public GovBrPage()
        {
            // Builds the layout, where the login button stays disabled while chkLiAcordo is
            // unchecked.
            InitializeComponent();
        }
    }
}
