using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorPasse2ResultadoCell : ViewCell
    {
        /// <summary>
        /// One suggested bond of the one-screen advisor with its info, simulate and invest actions.
        /// </summary>
        public OrientadorPasse2ResultadoCell()
        {
            InitializeComponent();
        }
    }
}
