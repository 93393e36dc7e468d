using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarCarrinhoCell : StackLayout
    {
        /// <summary>
        /// InitializeComponent loads the compiled XAML layout; without it the cell stays empty.
        /// </summary>
        public ResgatarCarrinhoCell() => InitializeComponent();
    }
}
