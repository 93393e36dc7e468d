using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Extrato.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtratoAnaliticoCell : StackLayout
    {
        public ExtratoAnaliticoCell()
        {
            InitializeComponent();
            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(btnVerGrafico, true);
        }
    }
}
