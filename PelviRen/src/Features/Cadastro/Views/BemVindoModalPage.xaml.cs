/*
 * Code-behind of the welcome modal page; InitializeComponent builds it from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Cadastro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BemVindoModalPage : ContentPage
    {
        public BemVindoModalPage()
        {
            InitializeComponent();
        }
    }
}
