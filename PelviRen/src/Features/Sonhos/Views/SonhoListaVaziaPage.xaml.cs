/*
 * Code-behind for a compiled XAML page that loads its layout, then sets automation properties on
 * its button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelviRen.Extensions;

namespace PelviRen.Features.Sonhos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoListaVaziaPage : ContentPage
    {
        public SonhoListaVaziaPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates btnInserirSonho from the XAML.
            InitAutomation();
        }


        private void InitAutomation()
        {
            this.SetAutomationProperty(btnInserirSonho, true, "Criar Sonho", "Botão");
        }
    }
}
