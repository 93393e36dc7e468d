using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Inicio.Views.Cell
{
    /// <summary>
    /// One bond of the consolidated position (ExtratoConsolidadoInstituicaoTitulo); the first
    /// bond of each institution also shows the institution's name.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InicioLogadoCell : ViewCell
    {
        public InicioLogadoCell()
        {
            InitializeComponent();
        }
    }
}
