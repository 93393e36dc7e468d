/*
 * Xamarin.Forms page with no code logic; its content comes entirely from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TutorialConcluidoPage : ContentPage {
        public TutorialConcluidoPage () {
            // Builds the XAML-declared content and fields, which stay null until this runs.
            InitializeComponent ();
        }
    }
}
