using PelviRen.CustomRenderers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class InvestirResumoAgendamentoMensalPage : ContentPage
    {
        /// <summary>
        /// The view model comes from Prism's AutowireViewModel in the XAML, so no BindingContext is
        /// set here.
        /// </summary>
        public InvestirResumoAgendamentoMensalPage()
        {
            InitializeComponent();
        }
    }
}
