/*
 * Xamarin.Forms page whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;

namespace PelviRen.Features.RendaMais.Views
{
    public partial class RendaMaisResumoHojeApos18Page : ContentPage
    {
        public RendaMaisResumoHojeApos18Page()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
