using System.CodeDom.Compiler;
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Extrato.Views.Cell
{
    [XamlFilePath("Features\\Extrato\\Views\\Cell\\ExtratoAnaliticoCell.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtratoAnaliticoCell : StackLayout
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Button btnVerGrafico;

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
