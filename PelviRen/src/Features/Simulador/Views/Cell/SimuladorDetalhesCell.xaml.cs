/*
 * A Xamarin.Forms list cell whose layout comes from its build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimuladorDetalhesCell : ViewCell
    {
        public SimuladorDetalhesCell()
        {
            // Loads the XAML-declared child views into this cell.
            InitializeComponent();
        }
    }
}
