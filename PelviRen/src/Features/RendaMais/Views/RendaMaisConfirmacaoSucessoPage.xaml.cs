/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace PelviRen.Features.RendaMais.Views
{
    public partial class RendaMaisConfirmacaoSucessoPage : ContentPage
    {
        public RendaMaisConfirmacaoSucessoPage()
        {
            // Builds the XAML-defined controls; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
