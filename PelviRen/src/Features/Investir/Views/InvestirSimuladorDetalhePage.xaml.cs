/*
 * Code-behind for the simulator detail page; its constructor only loads the compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestirSimuladorDetalhePage
    {
        public InvestirSimuladorDetalhePage()
        {
            InitializeComponent();
        }
    }
}
