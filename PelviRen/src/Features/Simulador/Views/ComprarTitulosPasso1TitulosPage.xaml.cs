/*
 * Code-behind whose constructor builds the page from its XAML markup.
 */
namespace PelviRen.Features.Simulador.Views
{
    public partial class SimuladorPasso1TitulosPage
    {
        public SimuladorPasso1TitulosPage()
        {
            InitializeComponent();
        }
    }
}
