using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace PelviRen.Features.Utils.Views
{
    public partial class TDNavigationPage : Xamarin.Forms.NavigationPage
    {
        public TDNavigationPage()
        {
            InitializeComponent();
            // Keeps iOS content clear of the notch and home indicator.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
