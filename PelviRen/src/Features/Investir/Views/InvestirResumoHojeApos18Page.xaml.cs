/*
 * Xamarin.Forms page whose layout comes from its compiled XAML; the code adds no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestirResumoHojeApos18Page : ContentPage
    {
        public InvestirResumoHojeApos18Page()
        {
            // Builds the XAML-defined controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
