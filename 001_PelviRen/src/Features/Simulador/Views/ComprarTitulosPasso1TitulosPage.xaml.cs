using PelviRen.Utils;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlFilePath("Features\\Simulador\\Views\\SimuladorPasso1TitulosPage.xaml")]
    public partial class SimuladorPasso1TitulosPage
    {
        public SimuladorPasso1TitulosPage()
        {
            // Builds the XAML tree; Prism autowires the view model, so BindingContext isn't set
            // here.
            InitializeComponent();
        }
    }
}
