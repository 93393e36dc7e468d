#pragma warning disable 1591

namespace PelviRen.Features.Sonhos.Views.Cell {
    using PelviRen.Extensions;
    
    
    /// <summary>
    ///     SonhoInclusaoCell
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SonhoInclusaoCell : global::Xamarin.Forms.ViewCell {
        
        public SonhoInclusaoCell() {
            this.InitializeComponent();
            this.InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(sldPorcentagemDoTitulo, true, "Deslize para cima/baixo para alterar a porcentagem", "");
            this.SetAutomationProperty(btnAdicionarRemover, true, "", "");
        }
    }
}

#pragma warning restore 1591
