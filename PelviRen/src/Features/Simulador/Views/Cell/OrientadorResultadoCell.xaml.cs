using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorResultadoCell : ViewCell
    {
        /// <summary>
        /// One suggested bond with its info, simulate and invest actions.
        /// </summary>
        public OrientadorResultadoCell()
        {
            InitializeComponent();
        }
    }
}
