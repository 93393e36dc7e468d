/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its paired, compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Login.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class LoginComBiometriaPage : ContentPage {

        public LoginComBiometriaPage() {
            // Builds the XAML-defined elements; named elements stay null until this runs.
            InitializeComponent();
        }

    }
}
