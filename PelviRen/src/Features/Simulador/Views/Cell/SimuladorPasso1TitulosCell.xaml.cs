using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorPasso1TitulosCell : ViewCell
    {
        /// <summary>
        /// One bond the simulator can simulate; the button runs the page view model's SimularCommand with it.
        /// </summary>
        public SimuladorPasso1TitulosCell()
        {
            InitializeComponent();
        }
    }
}
