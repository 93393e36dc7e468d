using Microcharts;
using Microcharts.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using PelviRen.Models;
using PelviRen.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Extrato.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtratoAnaliticoCell : StackLayout
    {
        /// <summary>
        /// Code-behind for the analytic statement cell; layout and bindings live in the XAML, so
        /// this only loads it.
        /// </summary>
        public ExtratoAnaliticoCell()
        {
            InitializeComponent();
        }
    }
    
}
