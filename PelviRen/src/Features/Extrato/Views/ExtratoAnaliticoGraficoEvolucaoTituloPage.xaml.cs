/*
 * Partial code-behind whose constructor only builds the component tree defined in its XAML.
 */
namespace PelviRen.Features.Extrato.Views
{
    public partial class ExtratoAnaliticoGraficoEvolucaoTituloPage
    {
        public ExtratoAnaliticoGraficoEvolucaoTituloPage()
        {
            InitializeComponent();
        }
    }
}
