/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using PelviRen.Features.Cadastro.GovBr.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.GovBr.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AumentoNivelSegurancaPage : ContentPage
    {
        public AumentoNivelSegurancaPage()
        {
            // Builds the XAML-defined controls; named elements are null until this runs.
            InitializeComponent();
        }        
    }
}
