/*
 * Builds the page from its XAML and makes the stkDatasExtratoAnalitico layout draw each bound item
 * with its own new ExtratoAnaliticoCell.
 */
using PelviRen.Features.Extrato.Views.Cell;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PelviRen.Features.Extrato.Views {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtratoAnaliticoPage : global::Xamarin.Forms.ContentPage {
        
        public ExtratoAnaliticoPage() {
            // Must run before the template is set, because it assigns stkDatasExtratoAnalitico
            // from the XAML.
            InitializeComponent();
            // One ExtratoAnaliticoCell per application date.
            BindableLayout.SetItemTemplate(stkDatasExtratoAnalitico, new DataTemplate(LoadDataTemplate));
        }

        private object LoadDataTemplate() {
            // Runs once per item, so no two items share a cell instance.
            return new ExtratoAnaliticoCell();
        }
    }
}
