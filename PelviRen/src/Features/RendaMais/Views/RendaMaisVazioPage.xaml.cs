/*
 * A Xamarin.Forms page whose layout comes entirely from its XAML markup.
 */
namespace PelviRen.Features.RendaMais.Views {
    using Xamarin.Forms;
    
    
    public partial class RendaMaisVazioPage : ContentPage {
        
        public RendaMaisVazioPage() {
            // Builds the page's controls from the XAML before anything uses them.
            this.InitializeComponent();
        }
    }
}
