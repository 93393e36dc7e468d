/*
 * Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.WebView.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaleConoscoPage : ContentPage
    {
        public FaleConoscoPage()
        {
            // Builds the XAML-declared controls; without it the page stays empty.
            InitializeComponent();
        }
    }
}
