using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorSelecaoCupomCell : ViewCell
    {
        /// <summary>
        /// One coupon payment type; a tap runs the page view model's AvancarCommand with it.
        /// </summary>
        public OrientadorSelecaoCupomCell()
        {
            InitializeComponent();
        }
    }
}
