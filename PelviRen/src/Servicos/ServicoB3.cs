/*
 * Exposes typed async operations over a remote investor API: account and password calls, bond
 * lists and details, statements, position summary, fee calculation, investments, redemptions,
 * schedules, dreams, simulations and semiannual rates. Most methods build a path or request body,
 * await a GET, POST, PUT or DELETE on _conexaoHttp, and then read that connection's
 * SucessoChamadaHTTP. On failure they return a new response carrying only the connection's error
 * message; otherwise they flag the received one as successful. The profitability-curve path works
 * differently: it validates its query, picks an API route or a two-call legacy route from a stored
 * parameter, and turns exceptions into logged error responses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Helpers;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Utils;

namespace PelviRen.Servicos
{
    public class ServicoB3 : IServicoB3
    {
        /// <summary>
        /// Shared connection whose SucessoChamadaHTTP and MensagemErroChamadaHttp are read right
        /// after each awaited call. The methods rely on those properties describing the request
        /// just made, so each flag check must stay directly after its own call.
        /// </summary>
        private readonly IConexaoHttpForLegacy _conexaoHttp;
        /// <summary>
        /// Read only by ObterTipoIntegracao, to decide which route builds the profitability curve.
        /// </summary>
        private readonly IParameterService _parameterService;
        /// <summary>
        /// Used only on the API route of the profitability curve, in ObterCurvaRentabilidadePorAPI.
        /// </summary>
        private readonly ICalculadoraRendaFixaIntegration _calculadoraRendaFixaIntegration;
        /// <summary>
        /// Used only by SetarInformacoesDaExcecao, to log exceptions caught while building the
        /// curve.
        /// </summary>
        private readonly ITelemetria _telemetria;

        /// <summary>
        /// Maps an exception to the error code put on a failed curve response. ArgumentException,
        /// which also covers its subclass ArgumentNullException, and VersaoDesatualizadaException
        /// give "1". Any other exception, such as a NullReferenceException, gives "-1".
        /// </summary>
        private string DefinirCodigoErroPelaExcecao(Exception exception) =>
            exception is ArgumentException || exception is ArgumentNullException || exception is VersaoDesatualizadaException ? "1" : "-1"; // Erros de validação

        /// <summary>
        /// Stores the four collaborators as given. No null checks are made, so a null dependency
        /// only surfaces as a NullReferenceException when a method first uses it.
        /// </summary>
        public ServicoB3(IConexaoHttpForLegacy conexaoHttp, IParameterService parameterService, ICalculadoraRendaFixaIntegration calculadoraRendaFixaIntegration, ITelemetria telemetria)
        {
            _conexaoHttp = conexaoHttp;
            _parameterService = parameterService;
            _calculadoraRendaFixaIntegration = calculadoraRendaFixaIntegration;
            _telemetria = telemetria;
        }

        public async Task<InvestorRegistrationDataResponse> ObterDadosCadastraisAsync(string cpf)
        {
            var result = await _conexaoHttp.GetAsync<InvestorRegistrationDataResponse>(AppSettings.ENDPOINT_InvestorRegistrationData);

            // Failure returns a fresh response instead of the deserialized one, so callers must
            // check SucessoChamadaHTTP before reading any other field; on this path only the error
            // description is filled.
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorRegistrationDataResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            // Set explicitly because the flag is not taken from the body. Any new call added here
            // must repeat this step, or the returned object keeps whatever value deserialization
            // left.
            result.SucessoChamadaHTTP = true;
            return result;
        }


        public async Task<InvestorPasswordChangeResponse> AlterarSenhaUsuarioAsync(string cpf, string senhaAtual, string novaSenha)
        {
            var request = new InvestorPasswordChangeRequest();
            // The body carries only the current and new passwords. Unlike the expired-password
            // change below, no document block or birth date is added.
            request.Usuario = new Usuario { Senha = senhaAtual, NovaSenha = novaSenha };

            var result = await _conexaoHttp.PostAsync<InvestorPasswordChangeResponse>(AppSettings.ENDPOINT_InvestorPasswordChange, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorPasswordChangeResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorExpiredPasswordChangeResponse> AlterarSenhaExpiradaAsync(string cpf, string senhaAtual, string novaSenha, DateTime dataNascimento)
        {
            var request = new InvestorExpiredPasswordChangeRequest();
            request.DocumentoUsuario = new DocumentoUsuario { Cpf = cpf };
            // Birth date is sent as a yyyy-MM-dd string, so the time part of dataNascimento is
            // dropped. The document block with the CPF goes alongside the two passwords.
            request.Usuario = new Usuario { Senha = senhaAtual, NovaSenha = novaSenha, DataNascimento = dataNascimento.ToString("yyyy-MM-dd") };

            var result = await _conexaoHttp.PostAsync<InvestorExpiredPasswordChangeResponse>(AppSettings.ENDPOINT_InvestorExpiredPasswordChange, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorExpiredPasswordChangeResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;

            return result;
        }

        public async Task<PagTesouroRequestPaymentResponse> PagTesouroRequestPaymentRequest(int protocolNumber, string returnUrl)
        {
            // Unlike the other POST bodies, this one is wrapped in a generic Request envelope with
            // the payment data under Data. The protocol number travels as its string form, for
            // example 4512 becomes "4512".
            var request = new DrataDex.Core.Model.Request<PagTesouroRequestPaymentRequest>
            {
                Data = new PagTesouroRequestPaymentRequest
                {
                    Protocol = protocolNumber.ToString(),
                    ReturnUrl = returnUrl
                }
            };

            var result = await _conexaoHttp.PostAsync<PagTesouroRequestPaymentResponse>(AppSettings.ENDPOINT_PagTesouroRequestPayment, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new PagTesouroRequestPaymentResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;

            return result;
        }

        public async Task<InvestorPasswordResetResponse> ResetarSenhaAsync(string cpf, DateTime dataNascimento)
        {
            var request = new InvestorPasswordResetRequest();
            request.DocumentoUsuario = new DocumentoUsuario { Cpf = cpf };
            // Reset sends the CPF and the birth date formatted yyyy-MM-dd, with no password
            // fields.
            request.Usuario = new Usuario { DataNascimento = dataNascimento.ToString("yyyy-MM-dd") };

            var result = await _conexaoHttp.PostAsync<InvestorPasswordResetResponse>(AppSettings.ENDPOINT_InvestorPasswordReset, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorPasswordResetResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        // Obtem as os titulos disponiveis para compra/venda legadoiro
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao)
        {
            // Appends the transaction type as one path segment, so type 3 gives the
            // TreasuryBondsInfo endpoint followed by /3. The list comes back as received, with no
            // local filtering.
            var result = await _conexaoHttp.GetAsync<TreasuryBondsInfoResponse>(AppSettings.ENDPOINT_TreasuryBondsInfo + "/" + cdTipoTransacao.ToString());

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TreasuryBondsInfoResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        // Obtem as os titulos disponiveis para compra/venda - NOVO METODO
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao, int cdTipoTitulo, int cdSelic)
        {
            // Targets a different endpoint than the one-argument overload and sends three segments
            // in the order transaction type, title type, Selic code. For example, 1, 2 and 5 give
            // the TreasuryBondsDetailMarket endpoint plus /1/2/5. No local filtering is applied.
            var result = await _conexaoHttp.GetAsync<TreasuryBondsInfoResponse>(AppSettings.ENDPOINT_TreasuryBondsDetailMarket + "/" + cdTipoTransacao.ToString() + "/" + cdTipoTitulo.ToString() + "/" + cdSelic.ToString());

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TreasuryBondsInfoResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<TituloDetalhesResponse> ObterDetalhesTitulo(int codigoTitulo)
        {
            // Looks up one bond by code on the TreasuryBondsDetail endpoint. The legacy curve
            // route queries the same endpoint, but here the reply is deserialized into
            // TituloDetalhesResponse and checked through the connection flag rather than a Success
            // field.
            var result = await _conexaoHttp.GetAsync<TituloDetalhesResponse>(AppSettings.ENDPOINT_TreasuryBondsDetail + "/" + codigoTitulo.ToString());

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TituloDetalhesResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        /// <summary>
        /// Reuses the one-argument overload and then narrows its list locally by index code. Both
        /// overloads therefore hit the same endpoint, and the filtering costs no extra request.
        /// </summary>
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao, int cdTipoTitulo)
        {
            var result = await ObterTitulosAsync(cdTipoTransacao);
            // A failed fetch is returned untouched, keeping the error description set by the inner
            // call.
            if (!result.SucessoChamadaHTTP)
                return result;

            // Filtering happens only when the business return code ends in "0"; with any other
            // code the list passes through as received.
            if (result.BizSts.CodigoRetorno.EndsWith("0"))
            {
                if (cdTipoTitulo != Indexador.TODOS && cdTipoTitulo != Indexador.MEUS_TITULOS)
                {
                    if (cdTipoTitulo.Equals(Indexador.TODOS_INFLACAO))
                        result.ListaTitulosDisponiveis = result.ListaTitulosDisponiveis.Where(t => t.Titulo.IndexadorTitulo.Codigo == Indexador.IGPM || t.Titulo.IndexadorTitulo.Codigo == Indexador.IPCA).ToList();
                    else
                        result.ListaTitulosDisponiveis = result.ListaTitulosDisponiveis.Where(t => t.Titulo.IndexadorTitulo.Codigo == cdTipoTitulo).ToList();
                }
                return result;
            }

            return result;
        }

        // Obtem as os titulos - puxa todos os títulos, independente do código de tipo de transação legadoiro
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync()
        {
            // Queries the info endpoint with no transaction segment. Unlike the other overloads,
            // it throws ErroPagTesouroException on failure instead of returning a flagged
            // response, so callers need a try/catch rather than a flag check.
            var info = await _conexaoHttp.GetAsync<TreasuryBondsInfoResponse>(AppSettings.ENDPOINT_TreasuryBondsInfo);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                throw new ErroPagTesouroException();

            info.SucessoChamadaHTTP = true;
            return info;
        }

        public async Task<ApplicationStaticInfoResponse> ObterInformacaoEstaticaAsync()
        {
            var result = await _conexaoHttp.GetAsync<ApplicationStaticInfoResponse>(AppSettings.ENDPOINT_ApplicationStaticInfo);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new ApplicationStaticInfoResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        // Sobrecarga com código legadoiro
        public async Task<ApplicationStaticInfoResponse> ObterInformacaoEstaticaAsync(string cdInformacaoEstatica)
        {
            // Appends the given code as a raw path segment with no encoding; a null code yields
            // the ApplicationStaticInfo endpoint followed by a bare slash.
            var result = await _conexaoHttp.GetAsync<ApplicationStaticInfoResponse>(AppSettings.ENDPOINT_ApplicationStaticInfo + "/" + cdInformacaoEstatica);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new ApplicationStaticInfoResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorFinancialInstitutionResponse> ObterListaInstituicaoFinanceiraUsuarioAsync(string cpf)
        {
            var result = await _conexaoHttp.GetAsync<InvestorFinancialInstitutionResponse>(AppSettings.ENDPOINT_InvestorFinancialInstitution);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorFinancialInstitutionResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorConsolidatedInvestmentReportResponse> ObterExtratoConsolidadoAsync(string cpf, string anoMesPosicao, int? codigoInstituicaoFinanceira = null)
        {
            // Builds /year/month from anoMesPosicao, which must hold at least six characters, year
            // first and then month: the first four become the year segment and the next two the
            // month. A shorter string makes Substring throw ArgumentOutOfRangeException before any
            // request. The institution segment is added only when a code is given; null yields
            // just /year/month.
            var queryCodigoInstituicao = string.Concat("/", anoMesPosicao.Substring(0, 4), "/", anoMesPosicao.Substring(4, 2), codigoInstituicaoFinanceira is null ? string.Empty : "/" + codigoInstituicaoFinanceira);
            var result = await _conexaoHttp.GetAsync<InvestorConsolidatedInvestmentReportResponse>(AppSettings.ENDPOINT_InvestorConsolidatedInvestmentReport + queryCodigoInstituicao);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorConsolidatedInvestmentReportResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorAnalyticalInvestmentReportResponse> ObterExtratoAnaliticoAsync(string cpf, string anoMesPosicao, int codigoInstituicaoFinanceira, int codigoTitulo, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            // Uses the same year/month split, then always adds the institution and title code
            // segments. Page number and page size are each appended only when non-null. Because
            // segments are positional, passing only numeroItensPorPagina puts that value in the
            // slot right after codigoTitulo.
            var queryCodigoInstituicao = string.Concat("/", anoMesPosicao.Substring(0, 4), "/", anoMesPosicao.Substring(4, 2), "/", codigoInstituicaoFinanceira, "/", codigoTitulo,
                numeroDaPagina == null ? string.Empty : "/" + numeroDaPagina, numeroItensPorPagina == null ? string.Empty : "/" + numeroItensPorPagina);
            var result = await _conexaoHttp.GetAsync<InvestorAnalyticalInvestmentReportResponse>(AppSettings.ENDPOINT_InvestorAnalyticalInvestmentReport + queryCodigoInstituicao);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorAnalyticalInvestmentReportResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<PositionSummaryResponse> ResumoPosicaoAsync(string cpf = null)
        {
            var result = await _conexaoHttp.GetAsync<PositionSummaryResponse>(AppSettings.ENDPOINT_PositionSummary);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new PositionSummaryResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            // Post-processing runs only when the business code ends in "0" and the list has items.
            // Otherwise the list is returned as received, including a null list.
            if (result.BizSts.CodigoRetorno.EndsWith("0") && result.ListaPosicao != null && result.ListaPosicao.Count > 0)
            {
                // The rebuilt list keeps unmerged positions in their original order and holds at
                // most one merged entry for index codes 1 and 22.
                List<Posicao> listaNova = new List<Posicao>();
                // Running totals across every code 1 and code 22 position seen so far. They live
                // outside the loop so that each merged position carries the sum of all merged
                // positions before it.
                double TotalInvestidoLFT = 0;
                double PercentualAlocadoNaCarteraLFT = 0;

                foreach (Posicao posicao in result.ListaPosicao)
                {
                    if (posicao.IndexadorTitulo.Codigo.Equals(1) || posicao.IndexadorTitulo.Codigo.Equals(22)) // --> Unifica as LFT num titulo so
                    {
                        // 8888 is the code the merged entry carries, and its name comes from
                        // Indexador.ObtemNomePadrao for that code.
                        posicao.IndexadorTitulo.Codigo = 8888;
                        posicao.IndexadorTitulo.Nome = Indexador.ObtemNomePadrao(8888);
                        TotalInvestidoLFT += posicao.TotalInvestido;
                        PercentualAlocadoNaCarteraLFT += posicao.PercentualAlocadoNaCarteira;
                        // The current position object is overwritten with the running sums and
                        // relabelled, so the last one seen becomes the single merged entry.
                        // Example: code 1 with 100 and 10%, then code 5, then code 22 with 50 and
                        // 5% gives the code 5 position followed by the code 22 object, which now
                        // holds 150 and 15%.
                        posicao.TotalInvestido = TotalInvestidoLFT;
                        posicao.PercentualAlocadoNaCarteira = PercentualAlocadoNaCarteraLFT;

                        // Finds the earlier merged entry, if any, so it can be swapped out.
                        // Removing it and appending the current object places the merged entry
                        // after every position added before its latest part.
                        Posicao posicaoVerificacao = listaNova.FirstOrDefault(p => p.IndexadorTitulo.Codigo == 8888);
                        if (posicaoVerificacao == null)
                            listaNova.Add(posicao);
                        else
                        {
                            listaNova.Remove(posicaoVerificacao);
                            listaNova.Add(posicao);
                        }
                    }
                    else
                    {
                        listaNova.Add(posicao);
                    }
                }

                // The list is replaced, but the objects are the same instances; merged ones were
                // mutated in place.
                result.ListaPosicao = listaNova;
            }

            // The flag is set on every successful HTTP path, whether or not the list was rebuilt.
            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<OperationValueAndTaxCalculationResponse> CalcularTaxasAsync(int codigoTipoTransacao, int codigoInstituicaoFinanceira, List<Titulo> titulos)
        {
            // Transaction type and institution each wrap a single code. The title list starts
            // empty and gets one entry per cart title below.
            var request = new OperationValueAndTaxCalculationRequest()
            {
                TipoTransacao = new OperationValueAndTaxCalculationRequestTipoTransacao
                {
                    CodigoTipoTransacao = codigoTipoTransacao
                },
                InstituicaoFinanceira = new OperationValueAndTaxCalculationRequestInstituicaoFinanceira()
                {
                    CodigoInstituicao = codigoInstituicaoFinanceira
                },
                ListaTituloValor = new List<OperationValueAndTaxCalculationRequestTituloValorOperacao>()
            };

            foreach (Titulo titulo in titulos)
            {
                // Each cart value is a string converted by UtilFormatacao.StringDecimalToDouble
                // into the gross total, and only the title code goes with it. An empty titulos
                // list still posts a request with no entries, and a null one throws in the
                // foreach.
                var valorOperacao = new OperationValueAndTaxCalculationRequestTituloValorOperacao()
                {
                    ValorTotalBruto = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho),
                    Titulo = new OperationValueAndTaxCalculationRequestTitulo()
                    {
                        CodigoTitulo = titulo.Codigo
                    }
                };

                request.ListaTituloValor.Add(valorOperacao);
            }

            var result = await _conexaoHttp.PostAsync<OperationValueAndTaxCalculationResponse>(AppSettings.ENDPOINT_OperationValueAndTaxCalculation, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new OperationValueAndTaxCalculationResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestmentResponse> ConfirmarInvestimentoAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            var request = new InvestmentRequest()
            {
                InstituicaoFinanceira = new InvestmentRequestInstituicaoFinanceira()
                {
                    Codigo = codigoInstituicaoFinanceira
                },
                ListaTituloInvestimento = new List<InvestmentRequestTituloInvestimento>()
            };

            foreach (TituloOperacao investimentoTitulo in listaTituloOperacao)
            {
                // Quantity, value and annual rate come from the adjusted calculation object on
                // each TituloOperacao, not from the cart string, so those objects must be filled
                // before confirming. A null OperacaoInvestidorValorCalculadoAjustado throws
                // NullReferenceException here.
                var tituloInvestimento = new InvestmentRequestTituloInvestimento()
                {
                    QuantidadeInvestimento = investimentoTitulo.OperacaoInvestidorValorCalculadoAjustado.QuantidadeOperacaoAjustada,
                    ValorInvestimento = investimentoTitulo.OperacaoInvestidorValorCalculadoAjustado.ValorOperacaoAjustado,
                    PrecoUnitario = investimentoTitulo.PrecoUnitario,
                    Titulo = new InvestmentRequestTitulo()
                    {
                        Codigo = investimentoTitulo.Titulo.Codigo,
                        TaxaInvestimentoAnual = investimentoTitulo.OperacaoInvestidorValorCalculadoAjustado.TaxaOperacaoAnual
                    }
                };

                request.ListaTituloInvestimento.Add(tituloInvestimento);
            }

            var result = await _conexaoHttp.PostAsync<InvestmentResponse>(AppSettings.ENDPOINT_Investment, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestmentResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<RedemptionResponse> ConfirmarResgateAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            var request = new RedemptionRequest()
            {
                InstituicaoFinanceira = new RedemptionRequestInstituicaoFinanceira()
                {
                    Codigo = codigoInstituicaoFinanceira
                },
                ListaTituloInvestimento = new List<RedemptionRequestTituloResgate>()
            };

            foreach (TituloOperacao investimentoTitulo in listaTituloOperacao)
            {
                // Mirrors the investment mapping, but the title block carries only the code and no
                // annual rate. The adjusted quantity, adjusted value and unit price are still
                // sent.
                var tituloInvestimento = new RedemptionRequestTituloResgate()
                {
                    QuantidadeResgate = investimentoTitulo.OperacaoInvestidorValorCalculadoAjustado.QuantidadeOperacaoAjustada,
                    ValorResgate = investimentoTitulo.OperacaoInvestidorValorCalculadoAjustado.ValorOperacaoAjustado,
                    PrecoUnitario = investimentoTitulo.PrecoUnitario,
                    Titulo = new RedemptionRequestTitulo()
                    {
                        Codigo = investimentoTitulo.Titulo.Codigo
                    }
                };

                request.ListaTituloInvestimento.Add(tituloInvestimento);
            }

            var result = await _conexaoHttp.PostAsync<RedemptionResponse>(AppSettings.ENDPOINT_Redemption, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new RedemptionResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<SchedulingPostResponse> AgendarOperacaoAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao, EnumDuracaoAgendamento codigoDuracao,
            int codigoTipoAgendamento, string detalheDuracao, int codigoModalidade, int? TipoInvestimento = null)
        {
            // Only titles under the investment or redemption schedule types are collected. The
            // request is posted even when none matched, with an empty title list.
            var listaTituloOperacaoAgendamento = new List<SchedulingRequestTituloOperacao>();

            foreach (TituloOperacao tituloOperacao in listaTituloOperacao)
            {
                // Investment schedules go by value: the scheduling cart value when TipoInvestimento
                // is given, the regular cart value otherwise. Redemption schedules also send the
                // adjusted quantity. Titles under any other schedule type are left out.
                if (codigoTipoAgendamento == (int)EnumTipoAgendamento.INVESTIMENTO)
                {
                    var tituloRequest = new SchedulingRequestTituloOperacao()
                    {
                        Valor = UtilFormatacao.StringDecimalToDouble(TipoInvestimento.HasValue ? tituloOperacao.Titulo.ValorOperacaoInformadoCarrinhoAgendar : tituloOperacao.Titulo.ValorOperacaoInformadoCarrinho),
                        Titulo = new SchedulingRequestTitulo() { Codigo = tituloOperacao.Titulo.Codigo }
                    };

                    listaTituloOperacaoAgendamento.Add(tituloRequest);
                }
                else
                    if (codigoTipoAgendamento == (int)EnumTipoAgendamento.RESGATE)
                {
                    var tituloRequest = new SchedulingRequestTituloOperacao()
                    {
                        Valor = UtilFormatacao.StringDecimalToDouble(tituloOperacao.Titulo.ValorOperacaoInformadoCarrinho),
                        Quantidade = tituloOperacao.OperacaoInvestidorValorCalculadoAjustado.QuantidadeOperacaoAjustada,
                        Titulo = new SchedulingRequestTitulo() { Codigo = tituloOperacao.Titulo.Codigo }
                    };

                    listaTituloOperacaoAgendamento.Add(tituloRequest);
                }
            }

            // In this method the period is always monthly and the payment form always the custody
            // agent. Only type, duration, detail, modality and first date vary per call, and the
            // first date goes as yyyy-MM-dd, dropping any time part.
            var request = new SchedulingPostRequest()
            {
                InstituicaoFinanceira = new SchedulingRequestInstituicaoFinanceira()
                {
                    Codigo = codigoInstituicaoFinanceira,
                    ListaTitulosOperacaoAgendamento = listaTituloOperacaoAgendamento
                },
                Agendamento = new SchedulingRequestAgendamento()
                {
                    CodigoTipo = codigoTipoAgendamento,
                    CodigoPeriodo = (int)EnumPeriodoAgendamento.MENSAL,
                    CodigoFormaPagamento = (int)EnumFormaPagamentoAgendamento.AGENTE_CUSTODIA,
                    CodigoDuracao = (int)codigoDuracao,
                    DataPrimeiraOperacao = dataPrimeiraAplicacao.ToString("yyyy-MM-dd"),
                    DetalheDuracao = detalheDuracao,
                    CodigoModalidade = codigoModalidade
                }
            };

            var result = await _conexaoHttp.PostAsync<SchedulingPostResponse>(AppSettings.ENDPOINT_Scheduling, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SchedulingPostResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<RedemptionAvailableDatesResponse> ObterListaDatasAgendamentoResgateAsync(string cpf = null)
        {
            var result = await _conexaoHttp.GetAsync<RedemptionAvailableDatesResponse>(AppSettings.ENDPOINT_RedemptionAvailableDates);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new RedemptionAvailableDatesResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        /// <summary>
        /// Turns the caller's raw strings into a CurvaTituloConsulta and delegates to
        /// ConsultarCurva. Parse failures never throw here: the quantity falls back to zero and the
        /// dates to the current moment. A bad quantity is therefore rejected later by validation,
        /// while a bad date is replaced by now.
        /// </summary>
        public async Task<BaseB3OpenBankingResponse<CurvaTitulo>> ObterDadosGraficoRentabilidadeTituloAsync(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada)
        {
            try
            {
                decimal valorTeoricoConsulta = 0;
                if (!string.IsNullOrEmpty(rentabilidadeContratada))
                {
                    // Only a non-empty contracted rate is parsed; otherwise the theoretical value
                    // stays 0.
                    valorTeoricoConsulta = ExtrairDecimalHelper.ExtrairDecimal(rentabilidadeContratada);
                }

                decimal qtdTituloDecimal;
                // Parsed with en-US rules and NumberStyles.Any, so a comma is a thousands
                // separator, not a decimal one. "1,234.50" reads as 1234.50, and "1234,5" reads as
                // 12345.
                if (!decimal.TryParse(qtdTitulo, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out qtdTituloDecimal))
                {
                    qtdTituloDecimal = 0;
                }

                DateTime dtAplicacaoConvertida;
                // The format has no separator between hours and minutes, so a value ending in
                // T0930 means 09:30. Any other shape, including one with a colon, falls back to
                // DateTime.Now.
                if (!DateTime.TryParseExact(dtAplicacao, "yyyy-MM-ddTHHmm",
                                            CultureInfo.InvariantCulture,
                                            DateTimeStyles.None,
                                            out dtAplicacaoConvertida))
                {
                    dtAplicacaoConvertida = DateTime.Now;
                }

                DateTime dtCorteConvertida;
                // The cut-off date is date-only, yyyy-MM-dd. A null or malformed value also
                // becomes DateTime.Now, time included.
                if (!DateTime.TryParseExact(dtPosicao, "yyyy-MM-dd",
                                            CultureInfo.InvariantCulture,
                                            DateTimeStyles.None,
                                            out dtCorteConvertida))
                {
                    dtCorteConvertida = DateTime.Now;
                }

                return await ConsultarCurva(new CurvaTituloConsulta(codigoTitulo, dtAplicacaoConvertida, valorTeoricoConsulta, qtdTituloDecimal, dtCorteConvertida));
            }
            catch (Exception e)
            {
                // nameof on the generic type yields just "BaseB3OpenBankingResponse", which
                // becomes the service name in the log. The exception's message ends up in the
                // returned error.
                return ProcessarRetornoComExcecao(nameof(BaseB3OpenBankingResponse<CurvaTitulo>), e);
            }
        }

        public async Task<BaseB3OpenBankingResponse<CurvaTitulo>> ConsultarCurva(CurvaTituloConsulta parametros)
        {
            // Validation runs first, so an invalid query never reaches the parameter service or
            // either integration, and the first failing rule's error is returned.
            if (!IsParametrosConsultaCurvaValidos(parametros, out var response))
            {
                return response;
            }

            // Only an explicit API setting selects the calculator integration. Every other outcome
            // of ObterTipoIntegracao, including its errors, routes to the legacy calls.
            if (await ObterTipoIntegracao() == EnumFormaIntegracaoGraficoRentabilidade.API)
            {
                return await ObterCurvaRentabilidadePorAPI(parametros);
            }

            return await ObterCurvaRentabilidadePorIntegracaoLegada(parametros);
        }

        private bool IsParametrosConsultaCurvaValidos(CurvaTituloConsulta parametros, out BaseB3OpenBankingResponse<CurvaTitulo> response)
        {
            // A response is created even when every check passes, and callers discard it in that
            // case. Each rule adds one error and returns, so at most one message is reported.
            response = new BaseB3OpenBankingResponse<CurvaTitulo>();

            if (parametros is null)
            {
                response.AdicionarErro("Parâmetros de consulta não informados");
                return false;
            }

            if (parametros.CodigoTituloPublico <= 0)
            {
                response.AdicionarErro("O código do título público não foi informado ou é inválido");
                return false;
            }

            // DateTime.MinValue equals default(DateTime), so an unset reference date is caught
            // here.
            if (parametros.DataReferencia == DateTime.MinValue)
            {
                response.AdicionarErro("A data de referência não foi informada ou é inválida");
                return false;
            }

            // Zero or a negative quantity fails, which also catches the zero fallback from an
            // unparseable quantity string.
            if (parametros.QuantidadeTitulo <= 0)
            {
                response.AdicionarErro("A quantidade de títulos não foi informada ou é inválida");
                return false;
            }

            return true;
        }

        private async Task<EnumFormaIntegracaoGraficoRentabilidade> ObterTipoIntegracao()
        {
            try
            {
                // The integration mode is read from a stored parameter on every call; nothing is
                // cached in this class.
                var parametroIntegracaoGrafico = await _parameterService.GetParameter(AppSettings.FormaIntegracaoGraficoRentabilidade);

                if (!parametroIntegracaoGrafico.Success)
                {
                    return EnumFormaIntegracaoGraficoRentabilidade.Legado;
                }

                // Parsing ignores case, so "api" and "API" both select API, and text that matches
                // no member falls back to Legado. Enum.TryParse also accepts numeric strings,
                // mapping them to the underlying value.
                return Enum.TryParse(parametroIntegracaoGrafico.ParameterDescription, true, out EnumFormaIntegracaoGraficoRentabilidade tipoIntegracao) ? tipoIntegracao : EnumFormaIntegracaoGraficoRentabilidade.Legado;
            }
            catch (Exception)
            {
                // Any exception from the parameter lookup is swallowed, so the chart can still be
                // served through the legacy route.
                return EnumFormaIntegracaoGraficoRentabilidade.Legado;
            }
        }

        private async Task<BaseB3OpenBankingResponse<CurvaTitulo>> ObterCurvaRentabilidadePorAPI(CurvaTituloConsulta parametros)
        {
            return await _calculadoraRendaFixaIntegration.ConsultarCurva(parametros);
        }

        private async Task<BaseB3OpenBankingResponse<CurvaTitulo>> ObterCurvaRentabilidadePorIntegracaoLegada(CurvaTituloConsulta parametros)
        {
            // The first call fetches the bond to confirm it exists and to get its display name.
            // Its Success field, not the connection flag, decides failure.
            var tituloResponse = await _conexaoHttp.GetAsync<TreasuryBondResponse>(AppSettings.ENDPOINT_TreasuryBondsDetail + "/" + parametros.CodigoTituloPublico);
            if (!tituloResponse.Success)
            {
                // Error responses pass false and the fixed title "Dados indisponíveis", along with
                // the upstream status description.
                return BaseB3OpenBankingResponse<CurvaTitulo>.ResponseError(false, "Dados indisponíveis", tituloResponse.ProcessingStatus.StatusDescription);
            }

            if (tituloResponse.TreasuryBond is null)
            {
                return BaseB3OpenBankingResponse<CurvaTitulo>.ResponseError(false, "Dados indisponíveis", "Título público não encontrado");
            }

            // Builds /code/quantity/referenceDate/cutoff. The quantity is formatted as N2 in en-US
            // and then stripped of group commas, so 1234.5 becomes "1,234.50" and then "1234.50".
            // The reference date uses the same yyyy-MM-ddTHHmm shape, and a missing cut-off uses
            // today.
            string queryString = "/" + parametros.CodigoTituloPublico + "/" + parametros.QuantidadeTitulo.ToString("N2", CultureInfo.GetCultureInfo("en-US")).Replace(",", string.Empty) + "/" + parametros.DataReferencia.ToString("yyyy-MM-ddTHHmm") + "/" + (parametros.DataCorte ?? DateTime.Today).ToString("yyyy-MM-dd");
            var investmentProfitabilityResponse = await _conexaoHttp.GetAsync<InvestmentProfitabilityResponse>(AppSettings.ENDPOINT_InvestmentProfitability + queryString);
            if (!investmentProfitabilityResponse.Success)
            {
                return BaseB3OpenBankingResponse<CurvaTitulo>.ResponseError(false, "Dados indisponíveis", investmentProfitabilityResponse.ProcessingStatus.StatusDescription);
            }

            // On success the mapped curve is wrapped and named after the bond from the first call.
            return BaseB3OpenBankingResponse<CurvaTitulo>.ResponseData(MapToCurvaTitulo(investmentProfitabilityResponse, tituloResponse.TreasuryBond.Name));
        }

        private CurvaTitulo MapToCurvaTitulo(InvestmentProfitabilityResponse investmentProfitabilityResponse, string nomeTitulo)
        {
            // Each profitability row becomes one Curva point, with real and theoretical prices
            // cast to decimal. CodigoSelic is left empty on this route. ListaRentabilidade must be
            // non-null, since Select throws ArgumentNullException on a null source.
            var data = new CurvaTitulo
            {
                NomeTitulo = nomeTitulo,
                CodigoSelic = string.Empty,
                Curvas = investmentProfitabilityResponse.ListaRentabilidade.Select(r => new Curva
                {
                    DataReferencia = r.DataInvestimento,
                    ValorReal = (decimal)r.PrecoReal,
                    ValorTeorico = (decimal)r.PrecoTeorico
                }).ToArray()
            };

            return data;
        }

        // Dreams ---------- Dreams
        public async Task<DreamAvailableBondsResponse> ObterTitulosDisponiveisParaSonhoAsync()
        {
            var result = await _conexaoHttp.GetAsync<DreamAvailableBondsResponse>(AppSettings.ENDPOINT_DreamAvailableBonds);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new DreamAvailableBondsResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorDreamGetResponse> ObterSonhoAsync(bool listarTitulosSonho, long? codigoSonho = null)
        {
            // The first segment is "/1" to list the dream's titles or "/0" not to, and a code adds
            // a second segment. So true with code 42 gives /1/42, and false without a code gives
            // /0.
            string queryCodigoSonho = listarTitulosSonho ? "/1" : "/0";
            if (codigoSonho != null)
            {
                queryCodigoSonho = queryCodigoSonho + "/" + codigoSonho;
            }

            var result = await _conexaoHttp.GetAsync<InvestorDreamGetResponse>(AppSettings.ENDPOINT_InvestorDream + queryCodigoSonho);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorDreamGetResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorDreamPostResponse> IncluirSonhoAsync(Sonho sonho)
        {
            // The body holds a list, so the single dream is wrapped as its only item.
            var request = new InvestorDreamPostRequest()
            {
                ListaSonhoPost = new List<Sonho>()
                {
                    sonho
                }
            };

            var result = await _conexaoHttp.PostAsync<InvestorDreamPostResponse>(AppSettings.ENDPOINT_InvestorDream, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorDreamPostResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorDreamPutResponse> AlterarSonhoAsync(Sonho sonho)
        {
            var request = new InvestorDreamPutRequest()
            {
                ListaSonhoPut = new List<Sonho>()
            };

            request.ListaSonhoPut.Add(sonho);

            // Same endpoint and list-shaped body as the insert, told apart only by using PUT.
            var result = await _conexaoHttp.PutAsync<InvestorDreamPutResponse>(AppSettings.ENDPOINT_InvestorDream, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorDreamPutResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestorDreamDeleteResponse> ExcluirSonhoAsync(long codigoSonho)
        {
            // Deletion puts a /Remove/ segment before the code, so code 42 gives the InvestorDream
            // endpoint plus /Remove/42, unlike the GET path, which starts with /0 or /1.
            string queryCodigoSonho = "/Remove/" + codigoSonho;

            var result = await _conexaoHttp.DeleteAsync<InvestorDreamDeleteResponse>(AppSettings.ENDPOINT_InvestorDream + queryCodigoSonho);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorDreamDeleteResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        // Consulta Posição e Histórico de Operações
        public async Task<SchedulingGetResponse> ConsultarAgendamentoAsync(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            // The query keys are the API's short field names. The dictionary goes to
            // UtilFormatacao.ToQueryString, which produces the text appended to the scheduling
            // endpoint.
            var queryStringNameValueCollection = new Dictionary<string, string>();

            // Without filtro, its fields are sent as null. Null page values become empty strings through
            // ToString on a null Nullable.
            queryStringNameValueCollection.Add("tpCd", filtro?.TipoOperacao.ToString());
            queryStringNameValueCollection.Add("initlRefDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataInicio));
            queryStringNameValueCollection.Add("fnlRefDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataFim));
            queryStringNameValueCollection.Add("prtcolNb", filtro?.NumeroProtocolo);
            // The double null-conditional means that a missing filter and a filter with no
            // selected institution both yield null for ptyCd.
            queryStringNameValueCollection.Add("ptyCd", filtro?.InstituicaoSelecionada?.Codigo.ToString());
            queryStringNameValueCollection.Add("pgNumber", numeroDaPagina.ToString()); // número da página
            queryStringNameValueCollection.Add("itmsPerPg", numeroItensPorPagina.ToString()); // número de itens por página

            var result = await _conexaoHttp.GetAsync<SchedulingGetResponse>(AppSettings.ENDPOINT_Scheduling + UtilFormatacao.ToQueryString(queryStringNameValueCollection));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SchedulingGetResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        // Consulta Posição e Histórico de Operações
        public async Task<OperationGetResponse> ConsultarOperacoesAsync(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            // Same filter as ConsultarAgendamentoAsync, but the operation type goes under qryTp
            // instead of tpCd, and the dates under inclsnStartDt and inclsnEndDt; the page keys
            // are the same.
            var queryStringNameValueCollection = new Dictionary<string, string>();

            queryStringNameValueCollection.Add("qryTp", filtro?.TipoOperacao.ToString());
            queryStringNameValueCollection.Add("itmsPerPg", numeroItensPorPagina.ToString()); // número de itens por página
            queryStringNameValueCollection.Add("pgNumber", numeroDaPagina.ToString()); // número da página
            queryStringNameValueCollection.Add("prtcolNb", filtro?.NumeroProtocolo);
            queryStringNameValueCollection.Add("ptyCd", filtro?.InstituicaoSelecionada?.Codigo.ToString());
            queryStringNameValueCollection.Add("inclsnStartDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataInicio));
            queryStringNameValueCollection.Add("inclsnEndDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataFim));

            var result = await _conexaoHttp.GetAsync<OperationGetResponse>(AppSettings.ENDPOINT_OperationProtocol + UtilFormatacao.ToQueryString(queryStringNameValueCollection));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new OperationGetResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<SchedulingDetailResponse> ObterDetalheAgendamentoAsync(int cdTipoAgendamento, int numeroProtocolo)
        {
            // Scheduling detail puts the type before the protocol, while operation detail below
            // uses the reverse order, so the two paths cannot share one builder.
            var query = "/" + cdTipoAgendamento.ToString() + "/" + numeroProtocolo.ToString();
            var result = await _conexaoHttp.GetAsync<SchedulingDetailResponse>(AppSettings.ENDPOINT_SchedulingDetail + query);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SchedulingDetailResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<OperationDetailResponse> ObterDetalheOperacaoAsync(int cdTipoOperacao, int numeroProtocolo)
        {
            // Protocol first, then operation type, so protocol 100 with type 2 gives /100/2.
            var query = "/" + numeroProtocolo.ToString() + "/" + cdTipoOperacao.ToString();
            var result = await _conexaoHttp.GetAsync<OperationDetailResponse>(AppSettings.ENDPOINT_OperationProtocolDetail + query);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new OperationDetailResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<ReinvestimentDetailResponse> ObterDetalheReinvestimentoAsync(int numeroProtocolo)
        {
            var query = "/" + numeroProtocolo.ToString();
            var result = await _conexaoHttp.GetAsync<ReinvestimentDetailResponse>(AppSettings.ENDPOINT_ReinvestimentDetail + query);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new ReinvestimentDetailResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<SchedulingDeleteResponse> CancelarAgendamentoAsync(int cdTipoAgendamento, int numeroProtocolo)
        {
            // Cancel reuses the scheduling endpoint with the same type/protocol segments as the
            // detail call, sent as DELETE.
            var query = "/" + cdTipoAgendamento.ToString() + "/" + numeroProtocolo.ToString();
            var result = await _conexaoHttp.DeleteAsync<SchedulingDeleteResponse>(AppSettings.ENDPOINT_Scheduling + query);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SchedulingDeleteResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        // Simulador 
        public async Task<TreasuryBondsSimulatorResponse> BuscarTitulosSimuladorAsync()
        {
            var result = await _conexaoHttp.GetAsync<TreasuryBondsSimulatorResponse>(AppSettings.ENDPOINT_TreasuryBondsSimulator);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TreasuryBondsSimulatorResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<SimulationResponse> SimularAsync(int codigoTitulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, string tipoAplicacao, string tipoSimulacao)
        {
            var request = new SimulationRequest();
            request.Titulo = new SimulationRequestTitulo { Codigo = codigoTitulo };
            request.Simulacao = new SimulationRequestSimulation();
            request.Simulacao.TipoAplicacao = tipoAplicacao;
            request.Simulacao.TipoSimulacao = tipoSimulacao;
            // Only non-empty amounts are converted and set; missing ones keep whatever default the
            // request object holds.
            if (!string.IsNullOrEmpty(valorInicial))
                request.Simulacao.ValorInicial = UtilFormatacao.StringDecimalToDouble(valorInicial);
            if (!string.IsNullOrEmpty(valorAporteMensal))
                request.Simulacao.ValorAporteMensal = UtilFormatacao.StringDecimalToDouble(valorAporteMensal);
            if (!string.IsNullOrEmpty(valorBrutoResgate))
                request.Simulacao.ValorBrutoResgate = UtilFormatacao.StringDecimalToDouble(valorBrutoResgate);

            var result = await _conexaoHttp.PostAsync<SimulationResponse>(AppSettings.ENDPOINT_Simulation, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SimulationResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<DeadlineSimulationResponse> ObterPrazosInvestimentoOrientadorAsync()
        {
            var result = await _conexaoHttp.GetAsync<DeadlineSimulationResponse>(AppSettings.ENDPOINT_DeadlineSimulation);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new DeadlineSimulationResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<RemunerationResponse> ObterRemuneracaoOrientadorAsync(string prazo = null)
        {
            var queryStringNameValueCollection = new Dictionary<string, string>();
            // A null prazo is still added under termInvstmtCd, and how a null value appears in the
            // query is up to ToQueryString.
            queryStringNameValueCollection.Add("termInvstmtCd", prazo);

            var result = await _conexaoHttp.GetAsync<RemunerationResponse>(AppSettings.ENDPOINT_Remuneration + UtilFormatacao.ToQueryString(queryStringNameValueCollection));
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new RemunerationResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<CouponPaymentResponse> ObterPagamentoCupomOrientadorAsync(string prazo = null, string remuneracao = null)
        {
            var queryStringNameValueCollection = new Dictionary<string, string>();
            queryStringNameValueCollection.Add("termInvstmtCd", prazo);
            queryStringNameValueCollection.Add("mdltTpCd", remuneracao);

            var result = await _conexaoHttp.GetAsync<CouponPaymentResponse>(AppSettings.ENDPOINT_CouponPayment + UtilFormatacao.ToQueryString(queryStringNameValueCollection));
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new CouponPaymentResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<InvestmentAdvisorResponse> ObterTitulosOrientadorAsync(string prazo = null, string remuneracao = null, bool cupom = false)
        {
            // Spelled out in lower case because bool.ToString gives "True" or "False", while the
            // query carries "true" or "false".
            string indicadorCupom = cupom == true ? "true" : "false";
            var queryStringNameValueCollection = new Dictionary<string, string>();
            queryStringNameValueCollection.Add("termInvstmtCd", prazo);
            queryStringNameValueCollection.Add("semiAnulIntrstInd", indicadorCupom);
            queryStringNameValueCollection.Add("mdltTpCd", remuneracao);


            var result = await _conexaoHttp.GetAsync<InvestmentAdvisorResponse>(AppSettings.ENDPOINT_InvestmentAdvisor + UtilFormatacao.ToQueryString(queryStringNameValueCollection));
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestmentAdvisorResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<SimulationSendEmailResponse> EnviarEmailSimulacaoAsync(string emailDestino, SimulationResponse simulationResponse)
        {
            var request = new SimulationSendEmailRequest()
            {
                Simulacao = simulationResponse.Simulacao,
                DadosSimulacaoAvancada = simulationResponse.DadosSimulacaoAvancada,
                ListaEvolucao = simulationResponse.ListaEvolucao,
                ListaRentabilidade = simulationResponse.ListaRentabilidade,
                ListaSimulacaoAvancadaIndexadores = simulationResponse.ListaSimulacaoAvancadaIndexadores,
                ListaSimulacaoAvancadaProdutos = simulationResponse.ListaSimulacaoAvancadaProdutos,
                ListaTitulosSimulacao = simulationResponse.ListaTitulosSimulacao
            };

            request.DadosEmail = new SimulationSendEmailRequestEmail { AutorizaReceberInfoEmail = true, EmailDestino = emailDestino};

            // Rebuilds each evolution point into send-mail types. For every product it keeps the
            // title code, name, prefixed rate, maturity date and gross redemption value, with the
            // maturity date converted through ToString().
            List<TituloCotacaoSimulacaoSendMail> listaEvolucao = new List<TituloCotacaoSimulacaoSendMail>();
            foreach (var evolucao in simulationResponse.ListaEvolucao)
            {
                List<TituloSimulacaoSendMail> listaTitSim = new List<TituloSimulacaoSendMail>();
                foreach (var produto in evolucao.ListaProduto)
                {
                    TituloSendMail tituloSM = new TituloSendMail()
                    {
                        Codigo = produto.Titulo.Codigo,
                        DataVencimento = produto.Titulo.DataVencimento.ToString(),
                        Nome = produto.Titulo.Nome,
                        RentabilidadePrefixadaTitulo = produto.Titulo.RentabilidadePrefixadaTitulo

                    };
                    TituloSimulacaoSendMail tituloSimulacaoSM = new TituloSimulacaoSendMail
                    {
                        Titulo = tituloSM,
                        ValorBrutoResgate = produto.ValorBrutoResgate
                    };
                    listaTitSim.Add(tituloSimulacaoSM);
                }
                TituloCotacaoSimulacaoSendMail tituloEvolucao = new TituloCotacaoSimulacaoSendMail
                {
                    DataReferencia = evolucao.DataReferencia,
                    ListaProduto = listaTitSim
                };
                listaEvolucao.Add(tituloEvolucao);
            }

            // Product code, rate and administration fee become strings through plain ToString().
            List<SimulacaoProdutoSendMail> listaSimulacaoAvancadaProdutos = new List<SimulacaoProdutoSendMail>();
            foreach (var item in simulationResponse.ListaSimulacaoAvancadaProdutos)
            {
                listaSimulacaoAvancadaProdutos.Add(new SimulacaoProdutoSendMail
                {
                    CodigoProduto = item.CodigoProduto.ToString(),
                    Rentabilidade = item.Rentabilidade.ToString(),
                    TaxaAdministracao = item.TaxaAdministracao.ToString()
                });
            }

            List<SimulacaoIndexadorSendEmail> listaSimulacaoAvancadaIndexadores = new List<SimulacaoIndexadorSendEmail>();
            foreach (var indexador in simulationResponse.ListaSimulacaoAvancadaIndexadores)
            {
                listaSimulacaoAvancadaIndexadores.Add(new SimulacaoIndexadorSendEmail
                {
                    Indexador = indexador.Indexador,
                    MediaProjecao = indexador.MediaProjecao
                });
            }

            // The top-level title block copies the simulated title's code, name, prefixed rate and
            // maturity date.
            TituloSendMail titulo = new TituloSendMail
            {
                DataVencimento = simulationResponse.Simulacao.Titulo.DataVencimento.ToString(),
                Codigo = simulationResponse.Simulacao.Titulo.Codigo,
                Nome = simulationResponse.Simulacao.Titulo.Nome,
                RentabilidadePrefixadaTitulo = simulationResponse.Simulacao.Titulo.RentabilidadePrefixadaTitulo
            };

            List<SimulacaoDadosSendEmail> listaTitulosSimulacao = new List<SimulacaoDadosSendEmail>();
            foreach (var item in simulationResponse.ListaTitulosSimulacao)
            {
                // Each numeric field is turned into a string and any comma is replaced with a dot,
                // so the text uses a dot as the decimal separator whatever the current culture;
                // 1234,56 from a comma-decimal culture is sent as 1234.56. Only the name is kept
                // for each title.
                listaTitulosSimulacao.Add(new SimulacaoDadosSendEmail
                {
                    RentabilidadeBruta = item.RentabilidadeBruta.ToString().Replace(",", "."),
                    RentabilidadeLiquida = item.RentabilidadeLiquida.ToString().Replace(",", "."),
                    ValorAplicacaoUnica = item.ValorAplicacaoUnica.ToString().Replace(",", "."),
                    ValorBrutoResgate = item.ValorBrutoResgate.ToString().Replace(",", "."),
                    ValorImpostoRenda = item.ValorImpostoRenda.ToString().Replace(",", "."),
                    ValorLiquidoResgate = item.ValorLiquidoResgate.ToString().Replace(",", "."),
                    ValorTaxaCustodia = item.ValorTaxaCustodia.ToString().Replace(",", "."),
                    ValorTotalAportesMensais = item.ValorTotalAportesMensais.ToString().Replace(",", "."),
                    Titulo = new TituloSendMail
                    {
                        Nome = item.Titulo.Nome
                    }
                });
            }

            // Here the title object is passed through as is, unlike the top-level titulo built
            // above.
            SimulacaoSendMail simulacaoSendMail = new SimulacaoSendMail
            {
                Titulo = simulationResponse.Simulacao.Titulo,
                QuantidadeAportesMensais = simulationResponse.Simulacao.QuantidadeAportesMensais,
                ValorAporteMensal = simulationResponse.Simulacao.ValorAporteMensal,
                ValorInicialInvestido = simulationResponse.Simulacao.ValorInicialInvestido,
                ValorResgateBrutoPretendido = simulationResponse.Simulacao.ValorResgateBrutoPretendido,
                ValorTotalInvestido = simulationResponse.Simulacao.ValorTotalInvestido
            };

            List<ProdutoRentabilidadeSendEmail> listaRentabilidadeSendMail = new List<ProdutoRentabilidadeSendEmail>();
            foreach (var item in simulationResponse.ListaRentabilidade)
            {
                listaRentabilidadeSendMail.Add(new ProdutoRentabilidadeSendEmail()
                {
                    RentabilidadeLiquida = item.RentabilidadeLiquida,
                    Titulo = item.Titulo
                });
            }

            // Body posted to the send-mail endpoint. DadosSimulacaoAvancada is sent as a new empty
            // object, and the e-mail block always authorises receiving information.
            SimulationSentEmailRequest requestModel = new SimulationSentEmailRequest()
            {
                ListaEvolucao = listaEvolucao,
                ListaSimulacaoAvancadaProdutos = listaSimulacaoAvancadaProdutos,
                ListaSimulacaoAvancadaIndexadores = listaSimulacaoAvancadaIndexadores,
                DadosSimulacaoAvancada = new SimulacaoDadosSendEmail(),
                Titulo = titulo,
                DadosEmail = new SimulationSendEmailRequestEmail { AutorizaReceberInfoEmail = true, EmailDestino = emailDestino},
                ListaTitulosSimulacao = listaTitulosSimulacao,
                Simulacao = simulacaoSendMail,
                ListaRentabilidade = listaRentabilidadeSendMail
            };

            var result = await _conexaoHttp.PostAsync<SimulationSendEmailResponse>(AppSettings.ENDPOINT_SimulationSendEmail, requestModel);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SimulationSendEmailResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<AdvancedSimulationDataResponse> ObterDadosSimulacaoAvancada(int codigoTitulo)
        {
            var query = $"/{codigoTitulo}";
            var result = await _conexaoHttp.GetAsync<AdvancedSimulationDataResponse>(AppSettings.ENDPOINT_AdvancedSimulationData + query);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new AdvancedSimulationDataResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        public async Task<SimulationResponse> SimularAsync(SimulacaoPadrao titulo, string valorAporteMensal,
                                                           string valorBrutoResgate, string valorInicial,
                                                           DadosSimulacaoPadrao simulacaoPadrao,
                                                           List<SimulacaoIndexador> listaSimulacaoAvancadaIndexadores,
                                                           List<SimulacaoProduto> listaSimulacaoAvancadaProdutos,
                                                           string tipoAplicacao, string tipoSimulacao)
        {
            // Posts to the same simulation endpoint as the simpler overload, but as a
            // SimulationAdvancedRequest. The title block also carries the maturity, name and rate,
            // and the standard data and both advanced lists are passed through unchanged.
            var request = new SimulationAdvancedRequest()
            {
                Titulo = new SimulationRequestTitulo()
                {
                    Codigo = titulo.Codigo,
                    DataVencimento = titulo.DataVencimento,
                    Nome = titulo.Nome,
                    RentabilidadePrefixadaTitulo = titulo.RentabilidadePrefixadaTitulo
                },

                Simulacao = new SimulationRequestSimulation()
                {
                    TipoAplicacao = tipoAplicacao,
                    TipoSimulacao = tipoSimulacao
                }
            };

            // Same rule as the simple overload: empty amounts are left unset.
            if (!string.IsNullOrEmpty(valorInicial))
                request.Simulacao.ValorInicial = UtilFormatacao.StringDecimalToDouble(valorInicial);
            if (!string.IsNullOrEmpty(valorAporteMensal))
                request.Simulacao.ValorAporteMensal = UtilFormatacao.StringDecimalToDouble(valorAporteMensal);
            if (!string.IsNullOrEmpty(valorBrutoResgate))
                request.Simulacao.ValorBrutoResgate = UtilFormatacao.StringDecimalToDouble(valorBrutoResgate);

            request.SimulacaoPadrao = simulacaoPadrao;
            request.ListaSimulacaoAvancadaIndexadores = listaSimulacaoAvancadaIndexadores;
            request.ListaSimulacaoAvancadaProdutos = listaSimulacaoAvancadaProdutos;

            var result = await _conexaoHttp.PostAsync<SimulationResponse>(AppSettings.ENDPOINT_Simulation, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SimulationResponse() { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;

        }

        public async Task<SemiannualTaxResponse> ObterTaxasSemestraisAsync(FiltroConsultaTaxaSemestral filtro)
        {
            // A participant segment is added only for a positive code. Semester 2 with participant
            // 7 gives /year/2/7, while participant 0 gives /year/2.
            var participante = filtro.Participante > 0 ? string.Format("/{0}", filtro.Participante) : string.Empty;
            var consultaTaxaSemestral = string.Format("{0}/{1}{2}", filtro.Ano, filtro.Semestre, participante);

            var result = await _conexaoHttp.GetAsync<SemiannualTaxResponse>(AppSettings.ENDPOINT_SemiannualTax + "/" + consultaTaxaSemestral);

            // On failure the business status is copied if a body came back; the ?. operator guards
            // against result being null here.
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SemiannualTaxResponse { BizSts = result?.BizSts, SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp };

            result.SucessoChamadaHTTP = true;
            return result;
        }

        /// <summary>
        /// Fills a response the caller already owns instead of creating one. The steps run in
        /// order: metadata first, then the error, then the telemetry log.
        /// </summary>
        private void SetarInformacoesDaExcecao(
            BaseB3OpenBankingResponse<CurvaTitulo> result,
            string servico,
            Exception exception)
        {
            // The timestamp is local time with milliseconds, stored as processingDatetime metadata
            // on the error response.
            result.AdicionarMetaTag("processingDatetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            result.AdicionarErro(
                DefinirCodigoErroPelaExcecao(exception), "Ops, tivemos um problema", exception.Message);
            // Logs under the service name passed in, with the original exception attached and null
            // as the third argument.
            _telemetria.LogarErro($"Falha na execução do serviço: {servico}", exception, null);
        }

        /// <summary>
        /// Creates a fresh curve response, fills it through SetarInformacoesDaExcecao and returns
        /// it. Being protected, it lets derived classes produce the same error shape.
        /// </summary>
        protected BaseB3OpenBankingResponse<CurvaTitulo> ProcessarRetornoComExcecao(string servico, Exception exception)
        {
            var result = new BaseB3OpenBankingResponse<CurvaTitulo>();
            SetarInformacoesDaExcecao(result, servico, exception);
            return result;
        }
    }
}
