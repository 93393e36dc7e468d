/*
 * Code-behind for a XAML page compiled ahead of time; the constructor only loads that markup
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.WebView.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPagTesouroPage : ContentPage
    {
        public WebViewPagTesouroPage()
        {
            InitializeComponent();
        }
    }
}
