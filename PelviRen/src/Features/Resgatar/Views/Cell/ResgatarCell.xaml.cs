/*
 * A Xamarin.Forms list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarCell : ViewCell
    {
        public ResgatarCell()
        {
            // Builds the views declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
