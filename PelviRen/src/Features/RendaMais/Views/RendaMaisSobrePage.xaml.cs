/*
 * Content page whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RendaMaisSobrePage : ContentPage
    {
        public RendaMaisSobrePage()
        {
            // Builds the XAML-declared controls; they are unset until this runs.
            InitializeComponent();
        }
    }
}
