/*
 * Loads this stack layout's XAML and then applies automation properties to two named controls, one
 * of which gets a Portuguese hint about dragging to change a percentage.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Sonhos.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoEdicaoTitulosDisponiveisCell : StackLayout
    {
        public SonhoEdicaoTitulosDisponiveisCell()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which assigns the XAML-named controls used here;
            // earlier, those fields would still be null.
            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(btnAdicionarRemover, true, "", "");
            this.SetAutomationProperty(sldValorAproximado, true, "Deslize para cima/baixo para alterar a porcentagem", "");
        }
    }
}
