/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarResumoHojeApos18Page
    {
        public ResgatarResumoHojeApos18Page()
        {
            // Builds the controls declared in XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
