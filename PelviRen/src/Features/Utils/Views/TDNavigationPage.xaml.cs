/*
 * Hosts navigation in a page whose XAML is loaded first, then asks iOS to keep the content inside
 * the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace PelviRen.Features.Utils.Views
{
    public partial class TDNavigationPage : Xamarin.Forms.NavigationPage
    {
        public TDNavigationPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
