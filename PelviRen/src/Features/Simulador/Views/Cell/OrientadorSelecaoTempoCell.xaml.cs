using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorSelecaoTempoCell : ViewCell
    {
        /// <summary>
        /// One investment horizon; a tap runs the page view model's AvancarCommand with it.
        /// </summary>
        public OrientadorSelecaoTempoCell()
        {
            InitializeComponent();
        }
    }
}
