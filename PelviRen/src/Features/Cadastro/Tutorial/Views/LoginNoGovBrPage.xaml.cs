/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginNoGovBrPage : ContentPage
    {
        public LoginNoGovBrPage()
        {
            // Builds the controls declared in XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
