/*
 * Backs the summary page of a scheduled redemption. On a new navigation only, OnNavigatedTo reads
 * the institution, the date and the cart's fee calculation from the parameters, then fills the
 * bound properties and ListaTitulosResumo. ConfirmarCommand later sends those same items and the
 * parsed Data to IPostAgendarOperacaoUseCase as a redemption by quantity. An error reply ends at
 * the base class's connection or session check; a success opens the confirmation page with the
 * protocol. ExecuteAgendarAsync reads InstituicaoFinanceira and Data, so OnNavigatedTo must have
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
    /// Summary of a scheduled redemption on one date; confirming schedules it by quantity and
    /// opens the success page with the protocol.
    /// </summary>
    public class ResgatarResumoAgendamentoViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Get-only and created once, so bindings keep the same instance while OnNavigatedTo clears
        /// and refills it.
        /// </summary>
        public ObservableCollection<TituloOperacao> ListaTitulosResumo { get; }

        /// <summary>
        /// This is a public field rather than a property, so assigning it raises no change
        /// notification. Only Codigo and Nome are read from it.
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

        private string _valorTotalAgendado;
        public string ValorTotalAgendado
        {
            get => _valorTotalAgendado;
            set => SetProperty(ref _valorTotalAgendado, value);
        }

        private readonly IPostAgendarOperacaoUseCase _postAgendarOperacaoUseCase;

        /// <summary>
        /// The property is expression-bodied, so every read builds a new TDCommand.
        /// </summary>
        public TDCommand ConfirmarCommand => new TDCommand(async () => await ExecuteAgendarAsync());

        public ResgatarResumoAgendamentoViewModel(
            IPostAgendarOperacaoUseCase postAgendarOperacaoUseCase,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDadosSettings dadosSettings,
            ITelemetria telemetria
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _postAgendarOperacaoUseCase = postAgendarOperacaoUseCase;
            ListaTitulosResumo = new ObservableCollection<TituloOperacao>();
        }

        public void OnNavigatedFrom(INavigationParameters parameters) { }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Any other mode, such as returning from a later page, keeps what is already shown
            // instead of reloading it.
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                ListaTitulosResumo.Clear();
                // The caller must supply these keys with these exact types, because the direct
                // casts throw InvalidCastException on any other type.
                InstituicaoFinanceira = (InstituicaoFinanceira)parameters["instituicaoFinanceira"];
                InstituicaoFinanceiraNome = InstituicaoFinanceira.Nome;

                // After 18h the cart sends the market closing time; a chosen date arrives as the
                // dd/MM/yyyy text picked in the cart.
                object data = parameters["agendamentoUnicoData"];
                // Either shape ends as text in Data, which ExecuteAgendarAsync parses back with
                // DateStringToDateTime. The formatted text and the picked text must therefore
                // share one format.
                Data = data is DateTime dataHora ? UtilData.FormataDataDDMMYYYYSeparadorBarra(dataHora) : (string)data;

                var operationValueAndTaxCalculation = (OperationValueAndTaxCalculationResponse)parameters["operationValueAndTaxCalculationResponse"];
                var listaTitulosCarrinho = (List<Titulo>)parameters["paramListaTitulosCarrinho"];

                // The calculated items carry the adjusted quantity the schedule sends; their bond is
                // swapped for the cart's, which holds the amount typed.
                foreach (TituloOperacao titulo in operationValueAndTaxCalculation.ListaTitulosOperacao)
                {
                    // First throws InvalidOperationException if a calculated code is missing from
                    // the cart, and takes the first match if codes repeat. The items inside the
                    // passed response are changed in place.
                    titulo.Titulo = listaTitulosCarrinho.First(t => t.Codigo == titulo.Titulo.Codigo);
                    ListaTitulosResumo.Add(titulo);
                }

                // The total sums the typed cart amounts, not the calculated values. For example,
                // 100.5 and 200 give 300.5, shown with the currency and 2 decimals.
                ValorTotalAgendado = UtilFormatacao.FormataNumeroComMoeda(ListaTitulosResumo.Sum(t => UtilFormatacao.StringDecimalToDouble(t.Titulo.ValorOperacaoInformadoCarrinho)), 2);
            }
        }

        private async Task ExecuteAgendarAsync()
        {
            await doAsync(async () =>
            {
                // A copy of the bound collection is sent, but the items themselves are shared. The
                // enum arguments select the redemption-only duration, the redemption type and the
                // quantity modality, with an empty duration detail and no investment type.
                SchedulingPostResponse response = await _postAgendarOperacaoUseCase.AgendarOperacao(
                    InstituicaoFinanceira.Codigo,
                    new List<TituloOperacao>(ListaTitulosResumo),
                    UtilData.DateStringToDateTime(Data),
                    EnumDuracaoAgendamento.APENAS_RESGATE,
                    (int)EnumTipoAgendamento.RESGATE,
                    string.Empty,
                    (int)EnumModalidadeAgendamento.RESG_PROG_QTD,
                    null
                );

                // erro
                if (await InvestirResgatar_ConexaoCaiuOuTimeoutClienteExpirouAsync(response, EnumFluxoConfirmacao.Resgate))
                    return;

                // sucesso
                INavigationParameters parameters = new NavigationParameters();
                parameters.Add("fluxoConfirmacao", EnumFluxoConfirmacao.Resgate);
                // This line is reached only after the check returns false, so Protocolo is
                // expected to be present.
                parameters.Add("numeroProtocolo", response.Protocolo.NumeroProtocolo);
                // The absolute URI resets the navigation stack, so Back does not return to this
                // summary.
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/ResgatarConfirmacaoSucessoPage", parameters);
            });
        }
    }
}
