using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarItemCell : ViewCell
    {
        /// <summary>
        /// One bar of the simulation's comparison chart: product name and net return, the bar as wide as BarraPercentual.
        /// </summary>
        public BarItemCell()
        {
            InitializeComponent();
        }
    }
}
