/*
 * Code-behind that only loads this page's XAML, which is compiled ahead of time.
 */
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarConfirmacaoSucessoPage
    {
        public ResgatarConfirmacaoSucessoPage()
        {
            // Builds the controls declared in the XAML, so it must run before they are used.
            InitializeComponent();
        }
    }
}
