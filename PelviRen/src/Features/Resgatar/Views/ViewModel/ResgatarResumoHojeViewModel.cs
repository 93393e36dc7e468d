/*
 * Backs the summary page of an immediate redemption. On a new navigation, OnNavigatedTo copies the
 * institution, the market opening date, the adjusted total and the calculated items from the
 * cart's fee calculation. ConfirmarCommand sends the institution code and a copy of the items to
 * IPostConfirmarResgateUseCase. A failed reply stops at the base class's connection or session
 * check, and a successful one opens the operation detail by protocol. Confirming reads
 * InstituicaoFinanceira, so it depends on OnNavigatedTo having run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Resgatar.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Resgatar.Views.ViewModel
{
    /// <summary>
    /// Summary of a same-day redemption; values and fees come from the calculation made in the
    /// cart. Confirming redeems now and opens the operation detail by protocol.
    /// </summary>
    public class ResgatarResumoHojeViewModel : TDBaseViewModel, INavigatedAware
    {
        public ObservableCollection<TituloOperacao> ListaTitulosResumo { get; }

        /// <summary>
        /// This is a public field without notification, set only in OnNavigatedTo and read for Nome
        /// and Codigo.
        /// </summary>
        public InstituicaoFinanceira InstituicaoFinanceira;
        private string _instituicaoFinanceiraNome;
        public string InstituicaoFinanceiraNome
        {
            get => _instituicaoFinanceiraNome;
            set => SetProperty(ref _instituicaoFinanceiraNome, value);
        }

        private string _data;
        public string Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        private string _valorAposTaxasTotal;
        public string ValorAposTaxasTotal
        {
            get => _valorAposTaxasTotal;
            set => SetProperty(ref _valorAposTaxasTotal, value);
        }

        private readonly IPostConfirmarResgateUseCase _postConfirmarResgateUseCase;

        /// <summary>
        /// Each read of ConfirmarCommand creates a new TDCommand instance.
        /// </summary>
        public TDCommand ConfirmarCommand => new TDCommand(async () => await ExecuteConfirmarAsync());

        public ResgatarResumoHojeViewModel(
            IPostConfirmarResgateUseCase postConfirmarResgateUseCase,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _postConfirmarResgateUseCase = postConfirmarResgateUseCase;
            ListaTitulosResumo = new ObservableCollection<TituloOperacao>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A return from a later page keeps the current list and values instead of rebuilding
            // them.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                ListaTitulosResumo.Clear();
                // The casts require these parameter keys to carry exactly these types, or
                // InvalidCastException is thrown.
                var operationValueAndTaxCalculation = (OperationValueAndTaxCalculationResponse)parameters["operationValueAndTaxCalculationResponse"];

                InstituicaoFinanceira = (InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;
                // As in the purchase summary, the date shown is the market opening from the
                // calculation.
                Data = UtilData.FormataDataDDMMYYYYSeparadorBarra(operationValueAndTaxCalculation.Mercado.DataHoraAbertura);
                // The shown total is the calculation's adjusted redemption total, formatted with
                // the one-argument overload. The scheduled summary instead sums the typed cart
                // amounts with 2 decimals.
                ValorAposTaxasTotal = UtilFormatacao.FormataNumeroComMoeda(operationValueAndTaxCalculation.TotalizadorOperacao.TotalResgateAjustado);

                // Items are added as the calculation returned them; unlike the scheduled summary,
                // their Titulo is not swapped for the cart's.
                foreach (TituloOperacao titulo in operationValueAndTaxCalculation.ListaTitulosOperacao)
                {
                    ListaTitulosResumo.Add(titulo);
                }
            }
        }

        private async Task ExecuteConfirmarAsync()
        {
            await doAsync(async () =>
            {
                // Copying into a new list detaches the request from the bound collection, while
                // the TituloOperacao objects stay shared.
                RedemptionResponse response = await _postConfirmarResgateUseCase.PostConfirmarResgate(
                    InstituicaoFinanceira.Codigo,
                    new List<TituloOperacao>(ListaTitulosResumo)
                );

                // erro
                if (await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(response, EnumFluxoConfirmacao.Resgate))
                    return;

                // sucesso
                INavigationParameters parameters = new NavigationParameters();
                // The detail page is addressed by these three keys: the operation type as an enum,
                // the protocol, and the origin as the plain string RESGATE.
                parameters.Add("paramDetalhesOperacaoTipoOperacao", EnumTipoOperacao.RESGATE);
                parameters.Add("paramDetalhesOperacaoNumeroProtocolo", response.Protocolo.NumeroProtocolo);
                parameters.Add("OrigemNavegacao", "RESGATE");
                // The absolute URI resets the navigation stack, so this summary cannot be reached
                // again with Back.
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/ConsultaDetalheOperacaoPage", parameters);
            });
        }
    }
}
