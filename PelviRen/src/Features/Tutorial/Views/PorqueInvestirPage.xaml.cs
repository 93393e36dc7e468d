/*
 * Code-behind for the page reached by the name "PorqueInvestirPage"; the constructor only loads
 * its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Tutorial.Views
{
    public partial class PorqueInvestirPage : ContentPage
    {
        public PorqueInvestirPage()
        {
            InitializeComponent();
        }
    }
}
