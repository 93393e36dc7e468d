/*
 * Code-behind for a Xamarin.Forms page whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.WebView.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SobrePage : ContentPage
    {
        public SobrePage()
        {
            // Builds the XAML-declared content; it must run before named elements are used.
            InitializeComponent();
        }
    }
}
