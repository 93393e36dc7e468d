/*
 * Code-behind for a Xamarin.Forms page whose content is defined in XAML.
 */
using Xamarin.Forms;

namespace PelviRen.Features.RendaMais.Views
{
    public partial class RendaMaisResumoHojePage : ContentPage
    {
        public RendaMaisResumoHojePage()
        {
            // Builds the XAML-declared controls, so it must run before any code uses them.
            InitializeComponent();
        }
    }
}
