/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Tutorial.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuasInformacoesPage
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the matching XAML markup.
        /// </summary>
        public SuasInformacoesPage() => InitializeComponent();
    }
}
