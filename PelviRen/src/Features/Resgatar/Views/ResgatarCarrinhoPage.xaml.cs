/*
 * Keeps the accessibility labels of a two-option radio choice in step with the selection. The
 * constructor builds the XAML layout and applies the starting labels, and the first option's
 * checked-change handler rewrites both labels.
 */
using Prism.Mvvm;
using PelviRen.CustomRenderers;
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarCarrinhoPage : ContentPage
    {
        public ResgatarCarrinhoPage()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which assigns the rdbAgora and rdbAgendar fields
            // from the XAML.
            this.InitAutomation();
        }

        private void InitAutomation()
        {
            // The starting labels mark the first option as selected.
            this.SetAutomationProperty(this.rdbAgora, true, "Agora, Botão de opção, Um de dois, Selecionado");
            this.SetAutomationProperty(this.rdbAgendar, true, "Agendar, Botão de opção, Dois de dois");
        }

        void ViewCell_Appearing(System.Object sender, System.EventArgs e)
        {
            // Cells are resized on iOS only.
            if (Device.RuntimePlatform.Equals("iOS"))
            {
                (sender as ViewCell).ForceUpdateSize();
            }
        }

        void rdbAgora_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // Only the first button's state is read, so an unchecked first option is labelled as
            // the second option being selected.
            if (((TesouroRadioButton)sender).IsChecked)
            {
                this.SetAutomationProperty(this.rdbAgora, true, "Agora, Botão de opção, Um de dois, Selecionado");
                this.SetAutomationProperty(this.rdbAgendar, true, "Agendar, Botão de opção, Dois de dois");
            }
            else
            {
                this.SetAutomationProperty(this.rdbAgora, true, "Agora, Botão de opção, Um de dois");
                this.SetAutomationProperty(this.rdbAgendar, true, "Agendar, Botão de opção, Dois de dois, Selecionado");
            }
        }
    }
}
