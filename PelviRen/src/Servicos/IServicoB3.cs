/*
 * Declares the back-end calls, each returning a Task of its own response type except the two
 * rentability-curve calls, which return the open-banking envelope BaseB3OpenBankingResponse.
 * Lookups are keyed by CPF, bond code, institution code or protocol number. Several listing calls
 * take optional filters and paging that default to null, and what null means is left to the
 * implementation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Serviços do back end do DrataDex (títulos, extratos, operações, agendamentos, simulador e sonhos).
    /// </summary>
    public interface IServicoB3
    {
        Task<InvestorRegistrationDataResponse> ObterDadosCadastraisAsync(string cpf);

        Task<InvestorPasswordChangeResponse> AlterarSenhaUsuarioAsync(string cpf, string senhaAtual, string novaSenha);

        /// <summary>
        /// Needs the birth date as well as both passwords, unlike AlterarSenhaUsuarioAsync above.
        /// </summary>
        Task<InvestorExpiredPasswordChangeResponse> AlterarSenhaExpiradaAsync(string cpf, string senhaAtual, string novaSenha, DateTime dataNascimento);

        /// <summary>
        /// Takes an int protocol number and a return URL string, not a CPF.
        /// </summary>
        Task<PagTesouroRequestPaymentResponse> PagTesouroRequestPaymentRequest(int protocolNumber, string returnUrl);

        Task<InvestorPasswordResetResponse> ResetarSenhaAsync(string cpf, DateTime dataNascimento);

        /// <summary>
        /// The four overloads narrow the list step by step: no filter, then transaction type, then
        /// bond type, then Selic code, each adding one int to the previous one.
        /// </summary>
        Task<TreasuryBondsInfoResponse> ObterTitulosAsync();

        Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao);

        Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao, int cdTipoTitulo);

        Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao, int cdTipoTitulo, int cdSelic);

        Task<TituloDetalhesResponse> ObterDetalhesTitulo(int codigoTitulo);

        Task<ApplicationStaticInfoResponse> ObterInformacaoEstaticaAsync();

        Task<ApplicationStaticInfoResponse> ObterInformacaoEstaticaAsync(string cdInformacaoEstatica);

        Task<InvestorFinancialInstitutionResponse> ObterListaInstituicaoFinanceiraUsuarioAsync(string cpf);

        /// <summary>
        /// The institution code is optional and defaults to null. The analytical report below
        /// requires both it and the bond code, and adds an optional page number and page size.
        /// </summary>
        Task<InvestorConsolidatedInvestmentReportResponse> ObterExtratoConsolidadoAsync(string cpf, string anoMesPosicao, int? codigoInstituicaoFinanceira = null);

        Task<InvestorAnalyticalInvestmentReportResponse> ObterExtratoAnaliticoAsync(string cpf, string anoMesPosicao, int codigoInstituicaoFinanceira, int codigoTitulo, int? numeroDaPagina = null, int? numeroItensPorPagina = null);

        Task<PositionSummaryResponse> ResumoPosicaoAsync(string cpf = null);

        /// <summary>
        /// Fees take Titulo items, while the two confirmations below take TituloOperacao items for
        /// one institution.
        /// </summary>
        Task<OperationValueAndTaxCalculationResponse> CalcularTaxasAsync(int codigoTipoTransacao, int codigoInstituicaoFinanceira, List<Titulo> titulos);

        Task<InvestmentResponse> ConfirmarInvestimentoAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao);

        Task<RedemptionResponse> ConfirmarResgateAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao);

        /// <summary>
        /// Only TipoInvestimento is optional. The duration comes as an EnumDuracaoAgendamento, with
        /// its detail as a free string.
        /// </summary>
        Task<SchedulingPostResponse> AgendarOperacaoAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao, EnumDuracaoAgendamento codigoDuracao,
            int codigoTipoAgendamento, string detalheDuracao, int codigoModalidade, int? TipoInvestimento = null);

        Task<RedemptionAvailableDatesResponse> ObterListaDatasAgendamentoResgateAsync(string cpf = null);

        /// <summary>
        /// Quantity, dates and contracted rate all travel as strings, so their format is the
        /// caller's to match. ConsultarCurva below returns the same envelope from a single
        /// CurvaTituloConsulta object.
        /// </summary>
        Task<BaseB3OpenBankingResponse<CurvaTitulo>> ObterDadosGraficoRentabilidadeTituloAsync(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada);

        Task<BaseB3OpenBankingResponse<CurvaTitulo>> ConsultarCurva(CurvaTituloConsulta parametros);

        Task<DreamAvailableBondsResponse> ObterTitulosDisponiveisParaSonhoAsync();

        /// <summary>
        /// Takes a required bool and an optional long code. IncluirSonhoAsync and AlterarSonhoAsync
        /// take a whole Sonho, and ExcluirSonhoAsync takes only the code.
        /// </summary>
        Task<InvestorDreamGetResponse> ObterSonhoAsync(bool listarTitulosSonho, long? codigoSonho = null);

        Task<InvestorDreamPostResponse> IncluirSonhoAsync(Sonho sonho);

        Task<InvestorDreamPutResponse> AlterarSonhoAsync(Sonho sonho);

        Task<InvestorDreamDeleteResponse> ExcluirSonhoAsync(long codigoSonho);

        /// <summary>
        /// Filter, page number and page size are all optional, here and in ConsultarOperacoesAsync.
        /// </summary>
        Task<SchedulingGetResponse> ConsultarAgendamentoAsync(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null);

        Task<OperationGetResponse> ConsultarOperacoesAsync(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null);

        /// <summary>
        /// Schedule detail and cancellation take the same pair, a type code plus a protocol number.
        /// Operation detail takes its own type code, and reinvestment detail takes the protocol
        /// number alone.
        /// </summary>
        Task<SchedulingDetailResponse> ObterDetalheAgendamentoAsync(int cdTipoAgendamento, int numeroProtocolo);

        Task<OperationDetailResponse> ObterDetalheOperacaoAsync(int cdTipoOperacao, int numeroProtocolo);

        Task<ReinvestimentDetailResponse> ObterDetalheReinvestimentoAsync(int numeroProtocolo);

        Task<SchedulingDeleteResponse> CancelarAgendamentoAsync(int cdTipoAgendamento, int numeroProtocolo);

        Task<TreasuryBondsSimulatorResponse> BuscarTitulosSimuladorAsync();

        /// <summary>
        /// The simple overload takes a bond code. The other takes a SimulacaoPadrao, standard data
        /// and lists of index and product settings. Amounts and both type codes are strings in
        /// each.
        /// </summary>
        Task<SimulationResponse> SimularAsync(int codigoTitulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, string tipoAplicacao, string tipoSimulacao);

        Task<SimulationResponse> SimularAsync(SimulacaoPadrao titulo, string valorAporteMensal,
                                              string valorBrutoResgate, string valorInicial,
                                              DadosSimulacaoPadrao simulacaoPadrao,
                                              List<SimulacaoIndexador> listaSimulacaoAvancadaIndexadores,
                                              List<SimulacaoProduto> listaSimulacaoAvancadaProdutos,
                                              string tipoAplicacao, string tipoSimulacao);

        /// <summary>
        /// Deadlines take no input. The remuneration, coupon and bond calls accept the earlier
        /// choices as optional arguments, and the last one adds a coupon bool that defaults to
        /// false.
        /// </summary>
        Task<DeadlineSimulationResponse> ObterPrazosInvestimentoOrientadorAsync();

        Task<RemunerationResponse> ObterRemuneracaoOrientadorAsync(string prazo = null);

        Task<CouponPaymentResponse> ObterPagamentoCupomOrientadorAsync(string prazo = null, string remuneracao = null);

        Task<InvestmentAdvisorResponse> ObterTitulosOrientadorAsync(string prazo = null, string remuneracao = null, bool cupom = false);

        /// <summary>
        /// Mails a SimulationResponse of the kind SimularAsync returns.
        /// </summary>
        Task<SimulationSendEmailResponse> EnviarEmailSimulacaoAsync(string emailDestino, SimulationResponse simulationResponse);

        Task<AdvancedSimulationDataResponse> ObterDadosSimulacaoAvancada(int codigoTitulo);

        Task<SemiannualTaxResponse> ObterTaxasSemestraisAsync(FiltroConsultaTaxaSemestral filtro);
    }
}
