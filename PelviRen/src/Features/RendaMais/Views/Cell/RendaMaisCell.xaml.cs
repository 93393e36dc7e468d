/*
 * A list cell whose visuals are built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RendaMaisCell : ViewCell
    {
        public RendaMaisCell()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
