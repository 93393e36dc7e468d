/*
 * Password login page: once the XAML layout is built, the password field and button get
 * accessibility labels, and each appearance recolors the hosting navigation bar.
 */
using PelviRen.Extensions;
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Features.Login.Views
{
    public partial class LoginSenhaPage : ContentPage
    {
        public LoginSenhaPage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the named controls it labels.
            InitAutomation();
        }

        /// <summary>
        /// The page's parent must be a TDNavigationPage, or the casts below throw.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((Utils.Views.TDNavigationPage)this.Parent).BarBackgroundColor = Color.FromHex(UtilFormatacao.GetColorHexString("CorToolbarEscura"));
            ((Utils.Views.TDNavigationPage)this.Parent).BarTextColor = Color.FromHex(UtilFormatacao.GetColorHexString("CorBranca"));
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(entSenhaUsuario, true, "Campo de texto para Senha", "");
            this.SetAutomationProperty(btnEntrar, true, "Continuar", "");
        }
    }
}
