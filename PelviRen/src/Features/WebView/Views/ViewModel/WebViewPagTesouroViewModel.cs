/*
 * Takes the payment response passed under "paramUrlPagTesouro" during navigation and shows its
 * PaymentUrl through a web view source. Finishing simply goes back one page.
 */
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.WebView.Views.ViewModel
{
    /// <summary>
    /// Shows the PagTesouro payment page whose address came with the payment request
    /// ("paramUrlPagTesouro" holds the whole PagTesouroRequestPaymentResponse).
    /// </summary>
    public class WebViewPagTesouroViewModel : TDBaseViewModel, INavigatedAware
    {
        private Xamarin.Forms.UrlWebViewSource _webViewSource;
        public Xamarin.Forms.UrlWebViewSource WebViewSource
        {
            get { return _webViewSource; }
            set { SetProperty(ref _webViewSource, value); }
        }

        /// <summary>
        /// Goes back without checking the payment's outcome on this page.
        /// </summary>
        public TDCommand FinalizarPagamento => new TDCommand(async () => await _navigationService.GoBackAsync());

        public WebViewPagTesouroViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            //NOP
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing parameter, or one of another type, leaves WebViewSource unset, so nothing
            // loads.
            if (parameters["paramUrlPagTesouro"] is PagTesouroRequestPaymentResponse response)
            {
                // A null data part gives a source whose Url is null instead of throwing.
                WebViewSource = new Xamarin.Forms.UrlWebViewSource { Url = response.data?.PaymentUrl };
            }
        }
    }
}
