using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Consulta.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaDetalheAgendamentoPage : ContentPage
    {
    }
}
