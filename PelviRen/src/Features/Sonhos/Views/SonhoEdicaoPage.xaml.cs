/*
 * Code-behind for a Xamarin.Forms page: the constructor loads the compiled XAML, then passes six
 * named controls, one by one, to the SetAutomationProperty extension.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Sonhos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoEdicaoPage : ContentPage
    {
        public SonhoEdicaoPage()
        {
            InitializeComponent();
            // This has to follow InitializeComponent, which assigns the x:Name control fields;
            // called earlier, it would receive nulls.
            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(ScrlEditarSonhos);
            this.SetAutomationProperty(entNomeSonho);
            this.SetAutomationProperty(entMetaSonho);
            this.SetAutomationProperty(lvMeusSonhosSelecionados);
            this.SetAutomationProperty(lvMeusSonhos);
            this.SetAutomationProperty(btnSalvar);
        }
    }
}
