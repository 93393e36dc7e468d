/*
 * Code-behind for a Xamarin.Forms page that only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace PelviRen.Features.Investir.Views
{
    public partial class InvestirConfirmacaoSucessoPage : ContentPage
    {
        public InvestirConfirmacaoSucessoPage()
        {
            // Builds the controls declared in the paired XAML markup.
            this.InitializeComponent();
        }
    }
}
