/*
 * Shows one Renda+ goal's statement from the ConsolidatedStatementReportItem that the goals page
 * passes under paramItemRendaMais. On a fresh navigation, the amounts in its Values are turned
 * once into display strings: money with the currency symbol, and the blocked quantity without it.
 * The invest and redeem commands both send the item's bond code and broker code to a cart page, so
 * either cart opens on this bond at this broker. Nothing here calls the server.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Servicos;
using PelviRen.Utils;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    /// <summary>
    /// Statement of one Renda+ goal, from the line chosen on the goals page: position, fees and
    /// taxes, with buying more or redeeming through the same broker.
    /// </summary>
    public class RendaMaisExtratoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Kept after OnNavigatedTo because both cart commands read the bond code and broker code
        /// from it later.
        /// </summary>
        private ConsolidatedStatementReportItem _item;
        public ConsolidatedStatementReportItem Item
        {
            get => _item;
            set => SetProperty(ref _item, value);
        }

        private string _valorInvestido;
        public string ValorInvestido
        {
            get => _valorInvestido;
            set => SetProperty(ref _valorInvestido, value);
        }

        private string _valorBruto;
        public string ValorBruto
        {
            get => _valorBruto;
            set => SetProperty(ref _valorBruto, value);
        }

        private string _quantidadeBloqueada;
        public string QuantidadeBloqueada
        {
            get => _quantidadeBloqueada;
            set => SetProperty(ref _quantidadeBloqueada, value);
        }

        private string _taxaCustodia;
        public string TaxaCustodia
        {
            get => _taxaCustodia;
            set => SetProperty(ref _taxaCustodia, value);
        }

        private string _taxaInstituicao;
        public string TaxaInstituicao
        {
            get => _taxaInstituicao;
            set => SetProperty(ref _taxaInstituicao, value);
        }

        private string _impostoRenda;
        public string ImpostoRenda
        {
            get => _impostoRenda;
            set => SetProperty(ref _impostoRenda, value);
        }

        private string _iof;
        public string Iof
        {
            get => _iof;
            set => SetProperty(ref _iof, value);
        }

        /// <summary>
        /// Each read builds a new TDCommand; the two commands differ only in the page name given to
        /// NavegarComTituloAsync.
        /// </summary>
        public TDCommand InvestirCommand => new TDCommand(async () => await NavegarComTituloAsync("RendaMaisCarrinhoPage"));
        public TDCommand ResgatarCommand => new TDCommand(async () => await NavegarComTituloAsync("ResgatarCarrinhoPage"));

        public RendaMaisExtratoViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a fresh navigation sets Item, so coming back from a cart leaves the display
            // strings as they were, without a refresh.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                // The parameter must be a ConsolidatedStatementReportItem, or the cast throws; a
                // null Values makes the formatting lines below fail.
                Item = (ConsolidatedStatementReportItem)parameters["paramItemRendaMais"];
                ConsolidatedStatementValuesReportItem valores = Item.Values;
                ValorInvestido = UtilFormatacao.FormataNumeroComMoedaDecimal(valores.InvestedAmount);
                ValorBruto = UtilFormatacao.FormataNumeroComMoedaDecimal(valores.GrossAmount);
                // BlockedQuantity is a quantity rather than money, so it is formatted without the
                // currency symbol.
                QuantidadeBloqueada = UtilFormatacao.FormataNumeroSemMoedaDecimal(valores.BlockedQuantity);
                TaxaCustodia = UtilFormatacao.FormataNumeroComMoedaDecimal(valores.CustodyFee);
                TaxaInstituicao = UtilFormatacao.FormataNumeroComMoedaDecimal(valores.PartyFee);
                // Income tax and IOF are the envisaged amounts from the report, formatted as money
                // like the fees.
                ImpostoRenda = UtilFormatacao.FormataNumeroComMoedaDecimal(valores.EnvisagedIncomeTax);
                Iof = UtilFormatacao.FormataNumeroComMoedaDecimal(valores.EnvisagedFinancialTransactionTax);
            }
        }

        /// <summary>
        /// Both carts take the bond code as a number and the broker code as text, and open on that
        /// bond at that broker only.
        /// </summary>
        private async Task NavegarComTituloAsync(string pagina)
        {
            // Item must already be set by OnNavigatedTo; a null Item, TreasuryBondTrading or
            // Participant throws here.
            var parametros = new NavigationParameters
            {
                { "paramCodTituloRendaMaisInicial", Item.TreasuryBondTrading.TreasuryBond.TreasuryBondCode },
                { "paramCodInstituicaoRendaMaisInicial", Item.Participant.ParticipantCode }
            };
            // A page name with no scheme is relative, so the cart is pushed above this statement
            // and going back returns here.
            await _navigationService.NavigateAsync(pagina, parametros);
        }
    }
}
