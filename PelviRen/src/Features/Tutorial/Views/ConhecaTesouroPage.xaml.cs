/*
 * Xamarin.Forms page whose layout comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;

namespace PelviRen.Features.Tutorial.Views
{
    public partial class ConhecaTesouroPage : ContentPage
    {
        public ConhecaTesouroPage()
        {
            // Builds the XAML-defined elements; named elements are unusable before this runs.
            InitializeComponent();
        }
    }
}
