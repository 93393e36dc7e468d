using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.CustomRenderers
{
    /// <summary>
    /// Logo header at the top of the blue registration pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTutorialCabecalho : ContentView
    {
        public CustomTutorialCabecalho()
        {
            InitializeComponent();
        }
    }
}
