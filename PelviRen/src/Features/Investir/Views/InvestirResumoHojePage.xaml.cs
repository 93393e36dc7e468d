/*
 * Code-behind for a XAML page that only loads its markup.
 */
using Prism.Mvvm;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views 
{
    public partial class InvestirResumoHojePage
    {
        /// <summary>
        /// Named XAML elements exist only after InitializeComponent has run.
        /// </summary>
        public InvestirResumoHojePage() =>
            InitializeComponent();
    }
}
