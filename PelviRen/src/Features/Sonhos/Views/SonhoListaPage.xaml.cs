/*
 * Builds a Xamarin.Forms page from its compiled XAML, then passes two of its named XAML elements
 * to a project extension method that sets automation properties.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Sonhos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoListaPage : ContentPage
    {
        public SonhoListaPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which assigns btnCriarSonho and rptMeusSonhos
            // from the XAML; before that call both fields are still null.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(btnCriarSonho, true, "Criar Sonho", "Botão");
            this.SetAutomationProperty(rptMeusSonhos, true, "", "");
        }
    }
}
