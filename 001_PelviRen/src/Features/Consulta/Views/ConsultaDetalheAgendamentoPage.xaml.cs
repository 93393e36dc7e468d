using PelviRen.Features.Consulta.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Consulta.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaDetalheAgendamentoPage : ContentPage
    {
        /// <summary>
        /// Layout and bindings live in XAML, compiled at build time so markup errors fail the
        /// build.
        /// </summary>
        public ConsultaDetalheAgendamentoPage()
        {
            // Must run first; named XAML elements are null until InitializeComponent loads the
            // markup.
            InitializeComponent();
        }
    }
}
