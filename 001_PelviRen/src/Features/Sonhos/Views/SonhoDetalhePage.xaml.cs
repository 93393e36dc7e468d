using PelviRen.Features.Sonhos.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Sonhos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoDetalhePage : ContentPage
    {
        /// <summary>
        /// Parameterless so Prism can construct it; the view model arrives via Prism's auto-wiring,
        /// not here.
        /// </summary>
        public SonhoDetalhePage()
        {
            // Builds the XAML tree; bindings resolve once BindingContext is set.
            InitializeComponent();
        }
    }
}
