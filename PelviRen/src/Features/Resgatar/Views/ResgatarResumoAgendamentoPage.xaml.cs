/*
 * Xamarin.Forms page code-behind whose constructor just loads the layout declared in XAML.
 */
using Xamarin.Forms;

namespace PelviRen.Features.Resgatar.Views
{
    public partial class ResgatarResumoAgendamentoPage : ContentPage
    {
        public ResgatarResumoAgendamentoPage()
        {
            InitializeComponent();
        }
    }
}
