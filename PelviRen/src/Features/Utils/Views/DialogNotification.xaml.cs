/*
 * Grid-based view whose content is declared in its accompanying XAML markup.
 */
namespace PelviRen.Features.Utils.Views
{
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogNotification : Grid
    {
        public DialogNotification()
        {
            // Builds the XAML-declared children; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
