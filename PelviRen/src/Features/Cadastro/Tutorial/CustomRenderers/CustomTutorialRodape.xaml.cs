using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.CustomRenderers
{
    /// <summary>
    /// Footer of the tutorial steps. Like the title's back button, its PularCommand and
    /// AvancarCommand come from the page's inherited BindingContext.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTutorialRodape : ContentView
    {
        public CustomTutorialRodape()
        {
            InitializeComponent();
        }
    }
}
