/*
 * Code-behind for a StackLayout cell loaded from compiled XAML, whose constructor builds the
 * layout and then passes its button and slider to an automation helper.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Sonhos.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoEdicaoTitulosSelecionadosCell : StackLayout
    {
        public SonhoEdicaoTitulosSelecionadosCell()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which assigns the named control fields; called
            // earlier, both controls would still be null.
            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(btnAdicionarRemoverSelecionado, true);
            // Only the slider gets a spoken hint, telling users to swipe up or down to change the
            // percentage.
            this.SetAutomationProperty(sldValorAproximadoSelecionado, true, "Deslize para cima/baixo para alterar a porcentagem");
        }
    }
}
