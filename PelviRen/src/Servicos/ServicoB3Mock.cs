/*
 * Implements IServicoB3 mostly by turning each call into an HTTP request through the injected
 * IConexaoHttpForLegacy; three methods return TDMock data instead, and the dream query returns a
 * fixed empty result. Most HTTP-backed methods follow one path: build a request object or a route,
 * await GetAsync, PostAsync, PutAsync or DeleteAsync, then read the connection's own
 * SucessoChamadaHTTP and MensagemErroChamadaHttp. Because the outcome lives on the shared
 * connection and not on the returned object, each check has to follow its own awaited call. On
 * failure most methods build a fresh response that carries only the error, and on success they set
 * the success flag themselves. A few methods also reshape the data: the filtered title overload,
 * the position summary that merges Selic and RendaMais entries, the profitability curve mapping
 * and the flattening for the simulation email.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Utils;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Every method reaches the outside world only through the one connection held below. No
    /// per-call state is kept on the instance, so the only shared state is whatever that connection
    /// records about its last request.
    /// </summary>
    public class ServicoB3Mock : IServicoB3
    {
        /// <summary>
        /// Used by every method except the TDMock-backed ones and ObterSonhoAsync. After each
        /// await, its SucessoChamadaHTTP, MensagemErroChamadaHttp and, in one overload,
        /// ExcecaoChamadaHttp are read to decide what to return.
        /// </summary>
        readonly IConexaoHttpForLegacy _conexaoHttp;
        /// <summary>
        /// The connection is stored as given. Methods that return TDMock data or the fixed dream
        /// list work even without a usable connection; every other method depends on it.
        /// </summary>
        public ServicoB3Mock(IConexaoHttpForLegacy conexaoHttp)
        {
            _conexaoHttp = conexaoHttp;
        }

        /// <summary>
        /// The cpf argument is ignored. Task.Run runs TDMock.ObterDadosCadastraisAsync on the
        /// thread pool, and its result is returned as it is, without any success flag being set
        /// here.
        /// </summary>
        public async Task<InvestorRegistrationDataResponse> ObterDadosCadastraisAsync(string cpf)
        {
            return await Task.Run(() =>
            {
                return TDMock.ObterDadosCadastraisAsync();
            });
        }

        /// <summary>
        /// Only the current and new password go into the request body; cpf is accepted but not
        /// sent. If the call fails, the object returned by the connection is dropped and replaced
        /// by a new one that holds only the failure flag and the connection's message.
        /// </summary>
        public async Task<InvestorPasswordChangeResponse> AlterarSenhaUsuarioAsync(string cpf, string senhaAtual, string novaSenha)
        {
            var request = new InvestorPasswordChangeRequest();
            request.Usuario = new Usuario()
            {
                Senha = senhaAtual,
                NovaSenha = novaSenha
            };

            // The call's outcome is read from the connection's properties rather than from the
            // returned object, so the check below must come right after this await and before any
            // other call on the same connection.
            var response = await _conexaoHttp.PostAsync<InvestorPasswordChangeResponse>(AppSettings.ENDPOINT_InvestorPasswordChange, request);
            
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorPasswordChangeResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            // The success flag is set locally, not read from the payload, so callers can tell
            // transport success from the business status inside the response.
            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The protocol number is sent as its decimal text, so 12345 becomes "12345". On success
        /// the deserialized response is returned without this method setting SucessoChamadaHTTP, so
        /// that flag keeps whatever value the returned object already holds.
        /// </summary>
        public async Task<PagTesouroRequestPaymentResponse> PagTesouroRequestPaymentRequest(int protocolNumber, string returnUrl)
        {
            var request = new PagTesouroRequestPaymentRequest();
            request.Protocol = protocolNumber.ToString();
            request.ReturnUrl = returnUrl;

            var response = await _conexaoHttp.PostAsync<PagTesouroRequestPaymentResponse>(AppSettings.ENDPOINT_PagTesouroRequestPayment, request);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new PagTesouroRequestPaymentResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            return response;
        }

        /// <summary>
        /// Unlike the plain password change, this request identifies the user by cpf and includes
        /// the date of birth, so the endpoint can check both before it accepts the new password.
        /// </summary>
        public async Task<InvestorExpiredPasswordChangeResponse> AlterarSenhaExpiradaAsync(string cpf, string senhaAtual, string novaSenha, DateTime dataNascimento)
        {
            var request = new InvestorExpiredPasswordChangeRequest();
            request.DocumentoUsuario = new DocumentoUsuario()
            {
                Cpf = cpf
            };
            // The birth date is formatted with a custom yyyy-MM-dd pattern: a four-digit year,
            // then a two-digit month and day, each zero-padded and joined by hyphens. The time
            // part of the DateTime is dropped.
            request.Usuario = new Usuario()
            {
                Senha = senhaAtual,
                NovaSenha = novaSenha,
                DataNascimento = dataNascimento.ToString("yyyy-MM-dd")
            };

            var response = await _conexaoHttp.PostAsync<InvestorExpiredPasswordChangeResponse>(AppSettings.ENDPOINT_InvestorExpiredPasswordChange, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorExpiredPasswordChangeResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The title code is added as a single path segment, so code 42 requests
        /// ENDPOINT_TreasuryBondsDetail followed by "/42".
        /// </summary>
        public async Task<TituloDetalhesResponse> ObterDetalhesTitulo(int codigoTitulo)
        {
            var response = await _conexaoHttp.GetAsync<TituloDetalhesResponse>($"{AppSettings.ENDPOINT_TreasuryBondsDetail}/{codigoTitulo}");

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TituloDetalhesResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The reset request carries only the cpf and the birth date formatted as yyyy-MM-dd. No
        /// password fields are set on Usuario.
        /// </summary>
        public async Task<InvestorPasswordResetResponse> ResetarSenhaAsync(string cpf, DateTime dataNascimento)
        {
            var request = new InvestorPasswordResetRequest();
            request.DocumentoUsuario = new DocumentoUsuario()
            {
                Cpf = cpf
            };
            request.Usuario = new Usuario()
            {
                DataNascimento = dataNascimento.ToString("yyyy-MM-dd")
            };

            var response = await _conexaoHttp.PostAsync<InvestorPasswordResetResponse>(AppSettings.ENDPOINT_InvestorPasswordReset, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorPasswordResetResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Unlike its sibling overloads, this one does not build a new object on failure. It writes
        /// the failure flag, the message and ExcecaoChamadaHttp into the object the connection
        /// returned, so callers can also inspect the exception.
        /// </summary>
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao)
        {
            // The transaction type becomes the last path segment, so type 1 requests
            // ENDPOINT_TreasuryBondsInfo followed by "/1".
            var response = await _conexaoHttp.GetAsync<TreasuryBondsInfoResponse>(AppSettings.ENDPOINT_TreasuryBondsInfo + "/" + cdTipoTransacao);

            if (!_conexaoHttp.SucessoChamadaHTTP)
            {
                response.SucessoChamadaHTTP = false;
                response.DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp;
                response.Excecao = _conexaoHttp.ExcecaoChamadaHttp;
            }
            else
                response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// This overload calls ENDPOINT_TreasuryBondsDetailMarket, not the info endpoint, with
        /// three positional segments. Arguments 1, 2 and 3 give the endpoint followed by "/1/2/3",
        /// so their order must match the route.
        /// </summary>
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao, int cdTipoTitulo, int cdSelic)
        {
            var response = await _conexaoHttp.GetAsync<TreasuryBondsInfoResponse>(string.Format("{0}/{1}/{2}/{3}", AppSettings.ENDPOINT_TreasuryBondsDetailMarket, cdTipoTransacao, cdTipoTitulo, cdSelic));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TreasuryBondsInfoResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Fetches the full list through the single-argument overload, then filters it in memory.
        /// The server never sees cdTipoTitulo.
        /// </summary>
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync(int cdTipoTransacao, int cdTipoTitulo)
        {
            var response = await ObterTitulosAsync(cdTipoTransacao);

            // A transport failure is passed through untouched, together with the exception the
            // single-argument overload copied in.
            if (!response.SucessoChamadaHTTP)
                return response;

            //Se retornou sem problemas
            if (response.BizSts.CodigoRetorno.EndsWith("0"))
            {
                if (cdTipoTitulo != (int)EnumTiposTitulo.TodosTitulos && cdTipoTitulo != (int)EnumTiposTitulo.TodosAplicacaoPropria)
                {
                    // The automatic-allocation code keeps titles whose indexer is either Selic or
                    // RendaMais. For example, a list with one Selic, one RendaMais and one other
                    // title shrinks to the first two.
                    if (cdTipoTitulo == (int)EnumTiposTitulo.TodosAlocacaoAutomatica)
                    {
                        response.ListaTitulosDisponiveis = response.ListaTitulosDisponiveis
                                                            .Where(t => t.Titulo.IndexadorTitulo.Codigo == (int)EnumIndexador.Selic ||
                                                                        t.Titulo.IndexadorTitulo.Codigo == (int)EnumIndexador.RendaMais).ToList();
                    }
                    else
                    {
                        // For any other value, cdTipoTitulo is compared directly with each title's
                        // indexer code, so the title-type code acts as an indexer code here. A
                        // value that matches no indexer leaves an empty list rather than an error.
                        response.ListaTitulosDisponiveis = response.ListaTitulosDisponiveis.Where(t => t.Titulo.IndexadorTitulo.Codigo == cdTipoTitulo).ToList();
                    }
                }
                return response;
            }
            else
            {
                // When the return code does not end in '0', the list is returned as received,
                // without filtering, and the success flag stays true.
                return response;
            }
        }

        /// <summary>
        /// Calls the info endpoint with no transaction-type segment, so the result is not narrowed
        /// by type.
        /// </summary>
        public async Task<TreasuryBondsInfoResponse> ObterTitulosAsync()
        {
            var response = await _conexaoHttp.GetAsync<TreasuryBondsInfoResponse>(AppSettings.ENDPOINT_TreasuryBondsInfo);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TreasuryBondsInfoResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Requests the whole static-information set from ENDPOINT_ApplicationStaticInfo, with no
        /// path suffix.
        /// </summary>
        public async Task<ApplicationStaticInfoResponse> ObterInformacaoEstaticaAsync()
        {
            var response = await _conexaoHttp.GetAsync<ApplicationStaticInfoResponse>(AppSettings.ENDPOINT_ApplicationStaticInfo);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new ApplicationStaticInfoResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The code is added as one path segment, so "ABC" requests ENDPOINT_ApplicationStaticInfo
        /// followed by "/ABC". The string is inserted verbatim, with no escaping.
        /// </summary>
        public async Task<ApplicationStaticInfoResponse> ObterInformacaoEstaticaAsync(string cdInformacaoEstatica)
        {
            var response = await _conexaoHttp.GetAsync<ApplicationStaticInfoResponse>(AppSettings.ENDPOINT_ApplicationStaticInfo + "/" + cdInformacaoEstatica);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new ApplicationStaticInfoResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The cpf is ignored; the institution list comes from TDMock and is run through Task.Run
        /// in the same way as the registration data.
        /// </summary>
        public async Task<InvestorFinancialInstitutionResponse> ObterListaInstituicaoFinanceiraUsuarioAsync(string cpf)
        {
            return await Task.Run(() =>
            {
                return TDMock.ObterListaInstituicaoFinanceiraUsuarioAsync();
            });

        }

        /// <summary>
        /// None of the arguments reach TDMock; any cpf, position month or institution gives the
        /// same consolidated report.
        /// </summary>
        public async Task<InvestorConsolidatedInvestmentReportResponse> ObterExtratoConsolidadoAsync(string cpf, string anoMesPosicao, int? codigoInstituicaoFinanceira = null)
        {
            return await Task.Run(() =>
            {
                return TDMock.ObterExtratoConsolidadoAsync();
            });
        }

        /// <summary>
        /// anoMesPosicao must be at least six characters in YYYYMM order: the first four become the
        /// year and the next two the month. A shorter string makes Substring throw
        /// ArgumentOutOfRangeException, and a null one throws NullReferenceException.
        /// </summary>
        public async Task<InvestorAnalyticalInvestmentReportResponse> ObterExtratoAnaliticoAsync(string cpf, string anoMesPosicao, int codigoInstituicaoFinanceira, int codigoTitulo, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            var anoreferencia = anoMesPosicao.Substring(0, 4);
            var mesreferencia = anoMesPosicao.Substring(4, 2);

            // The optional segments are positional. With institution 7, title 15, page 2 and 10
            // items per page, the path ends "/7/15/2/10". If the page is null but the item count
            // is set, the path ends "/7/15/10", so the count lands in the page slot.
            var queryString = $"/{anoreferencia}/{mesreferencia}/{codigoInstituicaoFinanceira}/{codigoTitulo}" +
                              $"{(numeroDaPagina.HasValue ? "/" + numeroDaPagina : string.Empty)}" +
                              $"{(numeroItensPorPagina.HasValue ? "/" + numeroItensPorPagina : string.Empty)}";

            var response = await _conexaoHttp.GetAsync<InvestorAnalyticalInvestmentReportResponse>(AppSettings.ENDPOINT_InvestorAnalyticalInvestmentReport + queryString);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorAnalyticalInvestmentReportResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The cpf parameter is not used; the endpoint is called with no user segment.
        /// </summary>
        public async Task<PositionSummaryResponse> ResumoPosicaoAsync(string cpf = null)
        {
            var response = await _conexaoHttp.GetAsync<PositionSummaryResponse>(AppSettings.ENDPOINT_PositionSummary);
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new PositionSummaryResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            // Merging runs only when the business code ends in '0' and the list has at least one
            // entry. Otherwise the list is returned as received, but the success flag is still set
            // below.
            if (response.BizSts.CodigoRetorno.EndsWith("0") && response.ListaPosicao != null && response.ListaPosicao.Count > 0)
            {
                var listaNova = new List<Posicao>();
                // These running sums build up across every Selic and RendaMais entry in the loop;
                // they are never reset between entries.
                double tmpTotalInvestido = 0;
                double tmpPercentualAlocado = 0;
                foreach (var item in response.ListaPosicao)
                {
                    // Selic and RendaMais positions are relabelled as the single LFT_RendaMais
                    // indexer. Its name comes from ObtemNomePadrao, so both show up as one line in
                    // the summary.
                    if (item.IndexadorTitulo.Codigo.Equals((int)EnumIndexador.Selic) || item.IndexadorTitulo.Codigo.Equals((int)EnumIndexador.RendaMais))
                    {
                        item.IndexadorTitulo.Codigo = (int)EnumIndexador.LFT_RendaMais;
                        item.IndexadorTitulo.Nome = EnumIndexador.LFT_RendaMais.ObtemNomePadrao();

                        tmpTotalInvestido += item.TotalInvestido;
                        tmpPercentualAlocado += item.PercentualAlocadoNaCarteira;

                        // Each matching item is overwritten with the running totals, so the last
                        // one holds the sum of all. For example, Selic 100 at 10% and then
                        // RendaMais 50 at 5%: the first stays 100/10, and the second becomes
                        // 150/15.
                        item.TotalInvestido = tmpTotalInvestido;
                        item.PercentualAlocadoNaCarteira = tmpPercentualAlocado;

                        // Only one LFT_RendaMais entry is kept in the new list. An earlier one is
                        // found here so it can be swapped for the item carrying the larger running
                        // totals.
                        var jaExisteElemento = listaNova.FirstOrDefault(p => p.IndexadorTitulo.Codigo == (int)EnumIndexador.LFT_RendaMais);
                        if (jaExisteElemento == null)
                            listaNova.Add(item);
                        else
                        {
                            // Remove followed by Add moves the merged entry to the current end of
                            // the list. For example, [Selic, IPCA, RendaMais] becomes [IPCA,
                            // LFT_RendaMais], with the merged entry last.
                            listaNova.Remove(jaExisteElemento);
                            listaNova.Add(item);
                        }
                    }
                    else
                    {
                        // Positions with other indexers keep their original relative order and
                        // values.
                        listaNova.Add(item);
                    }

                }
                // The merged list replaces the original one on the response object itself, so
                // callers only ever see the collapsed form.
                response.ListaPosicao = listaNova;
            }

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Each cart title's informed amount is a string, converted with
        /// UtilFormatacao.StringDecimalToDouble. An empty titulos list sends an empty
        /// ListaTituloValor, and a null list throws as soon as the loop starts.
        /// </summary>
        public async Task<OperationValueAndTaxCalculationResponse> CalcularTaxasAsync(int codigoTipoTransacao, int codigoInstituicaoFinanceira, List<Titulo> titulos)
        {
            var listaTituloValor = new List<OperationValueAndTaxCalculationRequestTituloValorOperacao>();
            foreach (var titulo in titulos)
            {
                var novotituloValor = new OperationValueAndTaxCalculationRequestTituloValorOperacao
                {
                    ValorTotalBruto = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho),
                    Titulo = new OperationValueAndTaxCalculationRequestTitulo
                    {
                        CodigoTitulo = titulo.Codigo
                    }
                };
                listaTituloValor.Add(novotituloValor);
            }

            // The request gets a new list copied from the one built above. The transaction type
            // and institution are nested in their own wrapper objects, as the request type
            // requires.
            var request = new OperationValueAndTaxCalculationRequest()
            {
                TipoTransacao = new OperationValueAndTaxCalculationRequestTipoTransacao()
                {
                    CodigoTipoTransacao = codigoTipoTransacao
                },
                InstituicaoFinanceira = new OperationValueAndTaxCalculationRequestInstituicaoFinanceira()
                {
                    CodigoInstituicao = codigoInstituicaoFinanceira
                },
                ListaTituloValor = new List<OperationValueAndTaxCalculationRequestTituloValorOperacao>(listaTituloValor)
            };

            var response = await _conexaoHttp.PostAsync<OperationValueAndTaxCalculationResponse>(AppSettings.ENDPOINT_OperationValueAndTaxCalculation, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
            {
                return new OperationValueAndTaxCalculationResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };
            }
            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Quantity, value and annual rate come from OperacaoInvestidorValorCalculadoAjustado, so
        /// each TituloOperacao must already carry the adjusted calculation. A null there, or in
        /// Titulo, throws NullReferenceException before any request is sent.
        /// </summary>
        public async Task<InvestmentResponse> ConfirmarInvestimentoAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            var listaTitulos = new List<InvestmentRequestTituloInvestimento>();
            foreach (var titulo in listaTituloOperacao)
            {
                // Each entry pairs the adjusted quantity and value with the unit price and the
                // title code. The annual rate is nested inside Titulo instead of sitting beside
                // the amounts.
                var novoTituloInvestimento = new InvestmentRequestTituloInvestimento
                {
                    QuantidadeInvestimento = titulo.OperacaoInvestidorValorCalculadoAjustado.QuantidadeOperacaoAjustada,
                    ValorInvestimento = titulo.OperacaoInvestidorValorCalculadoAjustado.ValorOperacaoAjustado,
                    PrecoUnitario = titulo.PrecoUnitario,
                    Titulo = new InvestmentRequestTitulo
                    {
                        Codigo = titulo.Titulo.Codigo,
                        TaxaInvestimentoAnual = titulo.OperacaoInvestidorValorCalculadoAjustado.TaxaOperacaoAnual
                    }
                };
                listaTitulos.Add(novoTituloInvestimento);
            }

            var request = new InvestmentRequest
            {
                InstituicaoFinanceira = new InvestmentRequestInstituicaoFinanceira { Codigo = codigoInstituicaoFinanceira },
                ListaTituloInvestimento = new List<InvestmentRequestTituloInvestimento>(listaTitulos)
            };

            var response = await _conexaoHttp.PostAsync<InvestmentResponse>(AppSettings.ENDPOINT_Investment, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
            {
                return new InvestmentResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };
            }
            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Built the same way as the investment, except no annual rate is sent. The resulting list
        /// is stored in the request's ListaTituloInvestimento property even though it holds
        /// redemption items.
        /// </summary>
        public async Task<RedemptionResponse> ConfirmarResgateAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao)
        {
            var listaTitulos = new List<RedemptionRequestTituloResgate>();
            foreach (var titulo in listaTituloOperacao)
            {
                var novoTituloInvestimento = new RedemptionRequestTituloResgate
                {
                    QuantidadeResgate = titulo.OperacaoInvestidorValorCalculadoAjustado.QuantidadeOperacaoAjustada,
                    ValorResgate = titulo.OperacaoInvestidorValorCalculadoAjustado.ValorOperacaoAjustado,
                    PrecoUnitario = titulo.PrecoUnitario,
                    Titulo = new RedemptionRequestTitulo
                    {
                        Codigo = titulo.Titulo.Codigo
                    }
                };
                listaTitulos.Add(novoTituloInvestimento);
            }

            var request = new RedemptionRequest
            {
                InstituicaoFinanceira = new RedemptionRequestInstituicaoFinanceira { Codigo = codigoInstituicaoFinanceira },
                ListaTituloInvestimento = new List<RedemptionRequestTituloResgate>(listaTitulos)
            };

            var response = await _conexaoHttp.PostAsync<RedemptionResponse>(AppSettings.ENDPOINT_Redemption, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
            {
                return new RedemptionResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };
            }
            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The per-title mapping depends on codigoTipoAgendamento: investment sends the informed
        /// cart value only, and redemption also sends the adjusted quantity. Any other code adds
        /// nothing, so the schedule is posted with an empty title list. TipoInvestimento is not
        /// used.
        /// </summary>
        public async Task<SchedulingPostResponse> AgendarOperacaoAsync(int codigoInstituicaoFinanceira, List<TituloOperacao> listaTituloOperacao, DateTime dataPrimeiraAplicacao, EnumDuracaoAgendamento codigoDuracao, int codigoTipoAgendamento, string detalheDuracao, int codigoModalidade, int? TipoInvestimento = null)
        {
            var listaTitulos = new List<SchedulingRequestTituloOperacao>();
            foreach (var titulo in listaTituloOperacao)
            {
                if (codigoTipoAgendamento == (int)EnumTipoAgendamento.INVESTIMENTO)
                {
                    var novoTituloInvestimento = new SchedulingRequestTituloOperacao
                    {
                        Valor = UtilFormatacao.StringDecimalToDouble(titulo.Titulo.ValorOperacaoInformadoCarrinho),
                        Titulo = new SchedulingRequestTitulo
                        {
                            Codigo = titulo.Titulo.Codigo
                        }
                    };
                    listaTitulos.Add(novoTituloInvestimento);
                }
                else if (codigoTipoAgendamento == (int)EnumTipoAgendamento.RESGATE)
                {
                    var novoTituloInvestimento = new SchedulingRequestTituloOperacao
                    {
                        Valor = UtilFormatacao.StringDecimalToDouble(titulo.Titulo.ValorOperacaoInformadoCarrinho),
                        Quantidade = titulo.OperacaoInvestidorValorCalculadoAjustado.QuantidadeOperacaoAjustada,
                        Titulo = new SchedulingRequestTitulo
                        {
                            Codigo = titulo.Titulo.Codigo
                        }
                    };
                    listaTitulos.Add(novoTituloInvestimento);
                }

            }

            // The period is fixed to monthly and the payment method to the custody agent, whatever
            // the caller asks for. The duration enum is sent as its integer value, and the first
            // operation date is formatted as yyyy-MM-dd.
            var request = new SchedulingPostRequest
            {
                InstituicaoFinanceira = new SchedulingRequestInstituicaoFinanceira { Codigo = codigoInstituicaoFinanceira, ListaTitulosOperacaoAgendamento = new List<SchedulingRequestTituloOperacao>(listaTitulos) },
                Agendamento = new SchedulingRequestAgendamento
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

            var response = await _conexaoHttp.PostAsync<SchedulingPostResponse>(AppSettings.ENDPOINT_Scheduling, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
            {
                return new SchedulingPostResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };
            }
            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The cpf is not used. The endpoint returns the available redemption dates for whoever the
        /// connection is authenticated as.
        /// </summary>
        public async Task<RedemptionAvailableDatesResponse> ObterListaDatasAgendamentoResgateAsync(string cpf = null)
        {
            var response = await _conexaoHttp.GetAsync<RedemptionAvailableDatesResponse>(AppSettings.ENDPOINT_RedemptionAvailableDates);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new RedemptionAvailableDatesResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The path is code/quantity/application date/position date, with the strings inserted
        /// verbatim, so callers must already format them the way the endpoint expects. The
        /// contracted rate is not used: the mock always reads the legacy profitability endpoint.
        /// </summary>
        public async Task<BaseB3OpenBankingResponse<CurvaTitulo>> ObterDadosGraficoRentabilidadeTituloAsync(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada)
        {
            // Segments are joined in a fixed order: code, quantity, application date, position
            // date. For example, code 5 with quantity "1.50" gives "/5/1.50/" followed by the two
            // date strings exactly as passed.
            string queryString = "/" + codigoTitulo.ToString() + "/" + qtdTitulo + "/" + dtAplicacao + "/" + dtPosicao;


            // The call is typed as InvestmentProfitabilityResponse, and that legacy result is then
            // converted into the newer BaseB3OpenBankingResponse wrapper below.
            var response = await _conexaoHttp.GetAsync<InvestmentProfitabilityResponse>(AppSettings.ENDPOINT_InvestmentProfitability + queryString);
            // On failure the connection's error message becomes the error of the response.
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return BaseB3OpenBankingResponse<CurvaTitulo>.ResponseError(false, "Dados indisponíveis", _conexaoHttp.MensagemErroChamadaHttp);

            // Each profitability point becomes one Curva: DataInvestimento is used as the
            // reference date, and the real and theoretical prices are cast from double to decimal.
            // A value outside the decimal range, or NaN, makes the cast throw OverflowException.
            // ListaRentabilidade must be non-null here, and CodigoSelic is always empty.
            return BaseB3OpenBankingResponse<CurvaTitulo>.ResponseData(new CurvaTitulo
            {
                CodigoSelic = string.Empty,
                Curvas = response.ListaRentabilidade.Select(r => new Curva
                {
                    DataReferencia = r.DataInvestimento,
                    ValorReal = (decimal)r.PrecoReal,
                    ValorTeorico = (decimal)r.PrecoTeorico
                }).ToArray()
            });
        }

        /// <summary>
        /// Same query as ObterDadosGraficoRentabilidadeTituloAsync, with the path built the way the
        /// legacy endpoint expects.
        /// </summary>
        public Task<BaseB3OpenBankingResponse<CurvaTitulo>> ConsultarCurva(CurvaTituloConsulta parametros)
        {
            // Quantity 1234.5 formats as "1,234.50" under en-US N2, and dropping the commas leaves
            // "1234.50". The reference date uses a literal T followed by 24-hour hours and minutes
            // with no separator. A null DataCorte falls back to today's date, and the contracted
            // rate is passed as null.
            return ObterDadosGraficoRentabilidadeTituloAsync(parametros.CodigoTituloPublico,
                parametros.QuantidadeTitulo.ToString("N2", System.Globalization.CultureInfo.GetCultureInfo("en-US")).Replace(",", string.Empty),
                parametros.DataReferencia.ToString("yyyy-MM-ddTHHmm"),
                (parametros.DataCorte ?? DateTime.Today).ToString("yyyy-MM-dd"),
                null);
        }

        /// <summary>
        /// Lists the bonds that can be linked to a dream; the request has no parameters and no path
        /// suffix.
        /// </summary>
        public async Task<DreamAvailableBondsResponse> ObterTitulosDisponiveisParaSonhoAsync()
        {
            var response = await _conexaoHttp.GetAsync<DreamAvailableBondsResponse>(AppSettings.ENDPOINT_DreamAvailableBonds);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new DreamAvailableBondsResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// No HTTP call is made and both arguments are ignored. The result reports success with an
        /// empty dream list and an empty return code; since "" does not end in '0', any check for a
        /// code ending in '0' will treat it as not succeeding.
        /// </summary>
        public Task<InvestorDreamGetResponse> ObterSonhoAsync(bool listarTitulosSonho, long? codigoSonho = null)
        {
            var retorno = new InvestorDreamGetResponse();
            retorno.SucessoChamadaHTTP = true;
            retorno.BizSts = new BizSts() { CodigoRetorno = "" };
            retorno.ListaSonho = new List<Models.Sonho>();
            return Task.FromResult(retorno);
        }

        /// <summary>
        /// A single dream is wrapped in a one-item list, the shape the POST body requires.
        /// </summary>
        public async Task<InvestorDreamPostResponse> IncluirSonhoAsync(Sonho sonho)
        {
            var request = new InvestorDreamPostRequest();
            request.ListaSonhoPost = new List<Sonho>() { sonho };

            var response = await _conexaoHttp.PostAsync<InvestorDreamPostResponse>(AppSettings.ENDPOINT_InvestorDream, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorDreamPostResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Uses PUT on the same endpoint as creation, again with the dream as the only element of
        /// its list.
        /// </summary>
        public async Task<InvestorDreamPutResponse> AlterarSonhoAsync(Sonho sonho)
        {
            var request = new InvestorDreamPutRequest();
            request.ListaSonhoPut = new List<Sonho>();
            request.ListaSonhoPut.Add(sonho);

            var response = await _conexaoHttp.PutAsync<InvestorDreamPutResponse>(AppSettings.ENDPOINT_InvestorDream, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorDreamPutResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Deletion targets a "/Remove/{code}" sub-route under the dream endpoint, so dream 9
        /// becomes ENDPOINT_InvestorDream followed by "/Remove/9".
        /// </summary>
        public async Task<InvestorDreamDeleteResponse> ExcluirSonhoAsync(long codigoSonho)
        {
            var route = $"/Remove/{codigoSonho}";
            var response = await _conexaoHttp.DeleteAsync<InvestorDreamDeleteResponse>(AppSettings.ENDPOINT_InvestorDream + route);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestorDreamDeleteResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Without filtro, its fields are sent as null. Null page values produce empty query
        /// values.
        /// </summary>
        public async Task<SchedulingGetResponse> ConsultarAgendamentoAsync(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            // The keys are added in a fixed order, each one distinct, so Dictionary.Add cannot
            // throw a duplicate-key exception here.
            var queryString = new Dictionary<string, string>();
            // The null-conditional operator short-circuits the whole chain when filtro is null, so
            // the value is null, not the text of a default TipoOperacao.
            queryString.Add("tpCd", filtro?.TipoOperacao.ToString());
            queryString.Add("initlRefDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataInicio));
            queryString.Add("fnlRefDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataFim));
            queryString.Add("prtcolNb", filtro?.NumeroProtocolo);
            queryString.Add("pgNumber", numeroDaPagina.ToString());
            queryString.Add("itmsPerPg", numeroItensPorPagina.ToString());

            // The query string is appended directly to ENDPOINT_Scheduling; how null and empty
            // values are written out is decided by UtilFormatacao.ToQueryString.
            var response = await _conexaoHttp.GetAsync<SchedulingGetResponse>(AppSettings.ENDPOINT_Scheduling + UtilFormatacao.ToQueryString(queryString));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SchedulingGetResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Takes the same filter as the scheduling query but uses different parameter names: qryTp,
        /// and inclusion start and end dates. It also adds the keys in a different order and calls
        /// the operation-protocol endpoint.
        /// </summary>
        public async Task<OperationGetResponse> ConsultarOperacoesAsync(FiltroConsulta filtro = null, int? numeroDaPagina = null, int? numeroItensPorPagina = null)
        {
            var queryString = new Dictionary<string, string>();
            queryString.Add("qryTp", filtro?.TipoOperacao.ToString());
            queryString.Add("itmsPerPg", numeroItensPorPagina.ToString());
            queryString.Add("pgNumber", numeroDaPagina.ToString());
            queryString.Add("prtcolNb", filtro?.NumeroProtocolo);
            queryString.Add("inclsnStartDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataInicio));
            queryString.Add("inclsnEndDt", UtilData.FormataDataYYYYMMMDDSeparadorHifen(filtro?.DataFim));

            var response = await _conexaoHttp.GetAsync<OperationGetResponse>(AppSettings.ENDPOINT_OperationProtocol + UtilFormatacao.ToQueryString(queryString));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new OperationGetResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The route places the schedule type before the protocol number, so type 1 with protocol
        /// 500 becomes "/1/500".
        /// </summary>
        public async Task<SchedulingDetailResponse> ObterDetalheAgendamentoAsync(int cdTipoAgendamento, int numeroProtocolo)
        {
            var route = $"/{cdTipoAgendamento}/{numeroProtocolo}";
            var response = await _conexaoHttp.GetAsync<SchedulingDetailResponse>(AppSettings.ENDPOINT_SchedulingDetail + route);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SchedulingDetailResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        public async Task<OperationDetailResponse> ObterDetalheOperacaoAsync(int cdTipoOperacao, int numeroProtocolo)
        {
            // The operation detail route reverses that order and puts the protocol first, so type
            // 1 with protocol 500 becomes "/500/1". Swapping the arguments would query a different
            // record.
            var route = $"/{numeroProtocolo}/{cdTipoOperacao}";
            var response = await _conexaoHttp.GetAsync<OperationDetailResponse>(AppSettings.ENDPOINT_OperationProtocolDetail + route);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new OperationDetailResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// A reinvestment is identified by its protocol number alone, with no type segment.
        /// </summary>
        public async Task<ReinvestimentDetailResponse> ObterDetalheReinvestimentoAsync(int numeroProtocolo)
        {
            var route = $"/{numeroProtocolo}";
            var response = await _conexaoHttp.GetAsync<ReinvestimentDetailResponse>(AppSettings.ENDPOINT_ReinvestimentDetail + route);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new ReinvestimentDetailResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Cancels with DELETE on the main scheduling endpoint, using the same type-then-protocol
        /// route as the detail query.
        /// </summary>
        public async Task<SchedulingDeleteResponse> CancelarAgendamentoAsync(int cdTipoAgendamento, int numeroProtocolo)
        {
            var route = $"/{cdTipoAgendamento}/{numeroProtocolo}";
            var response = await _conexaoHttp.DeleteAsync<SchedulingDeleteResponse>(AppSettings.ENDPOINT_Scheduling + route);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SchedulingDeleteResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Loads the titles offered in the simulator; the request has no parameters.
        /// </summary>
        public async Task<TreasuryBondsSimulatorResponse> BuscarTitulosSimuladorAsync()
        {
            var response = await _conexaoHttp.GetAsync<TreasuryBondsSimulatorResponse>(AppSettings.ENDPOINT_TreasuryBondsSimulator);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new TreasuryBondsSimulatorResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Each amount is parsed only when its string is non-empty. A null or empty value leaves
        /// the matching field at its default, which lets callers simulate by initial value, monthly
        /// contribution or target redemption without filling the other amounts.
        /// </summary>
        public async Task<SimulationResponse> SimularAsync(int codigoTitulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, string tipoAplicacao, string tipoSimulacao)
        {
            var request = new SimulationRequest();
            request.Titulo = new SimulationRequestTitulo() { Codigo = codigoTitulo };
            request.Simulacao = new SimulationRequestSimulation();
            request.Simulacao.TipoAplicacao = tipoAplicacao;
            request.Simulacao.TipoSimulacao = tipoSimulacao;
            if (!string.IsNullOrEmpty(valorInicial))
                request.Simulacao.ValorInicial = UtilFormatacao.StringDecimalToDouble(valorInicial);
            if (!string.IsNullOrEmpty(valorAporteMensal))
                request.Simulacao.ValorAporteMensal = UtilFormatacao.StringDecimalToDouble(valorAporteMensal);
            if (!string.IsNullOrEmpty(valorBrutoResgate))
                request.Simulacao.ValorBrutoResgate = UtilFormatacao.StringDecimalToDouble(valorBrutoResgate);

            var response = await _conexaoHttp.PostAsync<SimulationResponse>(AppSettings.ENDPOINT_Simulation, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SimulationResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Returns the investment terms offered by the investment advisor; the request has no
        /// parameters.
        /// </summary>
        public async Task<DeadlineSimulationResponse> ObterPrazosInvestimentoOrientadorAsync()
        {
            var response = await _conexaoHttp.GetAsync<DeadlineSimulationResponse>(AppSettings.ENDPOINT_DeadlineSimulation);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new DeadlineSimulationResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The term is sent as the termInvstmtCd query value. A null term is handed to
        /// ToQueryString as it is.
        /// </summary>
        public async Task<RemunerationResponse> ObterRemuneracaoOrientadorAsync(string prazo = null)
        {
            var queryString = new Dictionary<string, string>();
            queryString.Add("termInvstmtCd", prazo);

            var response = await _conexaoHttp.GetAsync<RemunerationResponse>(AppSettings.ENDPOINT_Remuneration + UtilFormatacao.ToQueryString(queryString));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new RemunerationResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Both filters are optional strings, passed under the advisor's query keys without any
        /// change.
        /// </summary>
        public async Task<CouponPaymentResponse> ObterPagamentoCupomOrientadorAsync(string prazo = null, string remuneracao = null)
        {
            var queryString = new Dictionary<string, string>();
            queryString.Add("termInvstmtCd", prazo);
            queryString.Add("mdltTpCd", remuneracao);


            var response = await _conexaoHttp.GetAsync<CouponPaymentResponse>(AppSettings.ENDPOINT_CouponPayment + UtilFormatacao.ToQueryString(queryString));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new CouponPaymentResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The bool is written as lowercase "true" or "false" explicitly, because bool.ToString
        /// would produce "True" or "False".
        /// </summary>
        public async Task<InvestmentAdvisorResponse> ObterTitulosOrientadorAsync(string prazo = null, string remuneracao = null, bool cupom = false)
        {
            var queryString = new Dictionary<string, string>();
            var cupomString = cupom ? "true" : "false";
            queryString.Add("termInvstmtCd", prazo);
            queryString.Add("semiAnulIntrstInd", cupomString);
            queryString.Add("mdltTpCd", remuneracao);


            var response = await _conexaoHttp.GetAsync<InvestmentAdvisorResponse>(AppSettings.ENDPOINT_InvestmentAdvisor + UtilFormatacao.ToQueryString(queryString));

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new InvestmentAdvisorResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Copies a previous SimulationResponse into the send-mail request types list by list.
        /// Every list it walks must be non-null, or the matching foreach throws before the email
        /// request is sent.
        /// </summary>
        public async Task<SimulationSendEmailResponse> EnviarEmailSimulacaoAsync(string emailDestino, SimulationResponse simulationResponse)
        {
            var listaEvolucao = new List<TituloCotacaoSimulacaoSendMail>();
            foreach (var evolucao in simulationResponse.ListaEvolucao)
            {
                var listaProduto = new List<TituloSimulacaoSendMail>();
                foreach (var produto in evolucao.ListaProduto)
                {
                    var titulo = new TituloSendMail()
                    {
                        Codigo = produto.Titulo.Codigo,
                        DataVencimento = produto.Titulo.DataVencimento.ToString(),
                        Nome = produto.Titulo.Nome,
                        RentabilidadePrefixadaTitulo = produto.Titulo.RentabilidadePrefixadaTitulo
                    };

                    listaProduto.Add(new TituloSimulacaoSendMail()
                    {
                        Titulo = titulo,
                        ValorBrutoResgate = produto.ValorBrutoResgate
                    });
                }
                var novaSimulacao = new TituloCotacaoSimulacaoSendMail()
                {
                    DataReferencia = evolucao.DataReferencia,
                    ListaProduto = listaProduto
                };

                listaEvolucao.Add(novaSimulacao);

            }

            var listaProdutosSimulacao = new List<SimulacaoProdutoSendMail>();
            foreach (var produto in simulationResponse.ListaSimulacaoAvancadaProdutos)
            {
                listaProdutosSimulacao.Add(new SimulacaoProdutoSendMail()
                {
                    CodigoProduto = produto.CodigoProduto.ToString(),
                    Rentabilidade = produto.Rentabilidade.ToString(),
                    TaxaAdministracao = produto.TaxaAdministracao.ToString()
                });
            }

            var listaIndexadoresSimulacao = new List<SimulacaoIndexadorSendEmail>();
            foreach (var indexador in simulationResponse.ListaSimulacaoAvancadaIndexadores)
            {
                listaIndexadoresSimulacao.Add(new SimulacaoIndexadorSendEmail()
                {
                    Indexador = indexador.Indexador,
                    MediaProjecao = indexador.MediaProjecao
                });
            }

            var tituloSimulacao = new TituloSendMail()
            {
                DataVencimento = simulationResponse.Simulacao.Titulo.DataVencimento.ToString(),
                Codigo = simulationResponse.Simulacao.Titulo.Codigo,
                Nome = simulationResponse.Simulacao.Titulo.Nome,
                RentabilidadePrefixadaTitulo = simulationResponse.Simulacao.Titulo.RentabilidadePrefixadaTitulo
            };

            var listaTitulos = new List<SimulacaoDadosSendEmail>();
            foreach (var titulo in simulationResponse.ListaTitulosSimulacao)
            {
                listaTitulos.Add(new SimulacaoDadosSendEmail()
                {
                    RentabilidadeBruta = titulo.RentabilidadeBruta.ToString().Replace(",", "."),
                    RentabilidadeLiquida = titulo.RentabilidadeLiquida.ToString().Replace(",", "."),
                    ValorAplicacaoUnica = titulo.ValorAplicacaoUnica.ToString().Replace(",", "."),
                    ValorBrutoResgate = titulo.ValorBrutoResgate.ToString().Replace(",", "."),
                    ValorImpostoRenda = titulo.ValorImpostoRenda.ToString().Replace(",", "."),
                    ValorLiquidoResgate = titulo.ValorLiquidoResgate.ToString().Replace(",", "."),
                    ValorTaxaCustodia = titulo.ValorTaxaCustodia.ToString().Replace(",", "."),
                    ValorTotalAportesMensais = titulo.ValorTotalAportesMensais.ToString().Replace(",", "."),
                    Titulo = new TituloSendMail()
                    {
                        Nome = titulo.Titulo.Nome
                    }
                });
            }

            // The simulation's title object is passed on directly rather than copied into a
            // TituloSendMail, unlike the separate top-level Titulo built above.
            var simulacao = new SimulacaoSendMail()
            {
                Titulo = simulationResponse.Simulacao.Titulo,
                QuantidadeAportesMensais = simulationResponse.Simulacao.QuantidadeAportesMensais,
                ValorAporteMensal = simulationResponse.Simulacao.ValorAporteMensal,
                ValorInicialInvestido = simulationResponse.Simulacao.ValorInicialInvestido,
                ValorResgateBrutoPretendido = simulationResponse.Simulacao.ValorResgateBrutoPretendido,
                ValorTotalInvestido = simulationResponse.Simulacao.ValorTotalInvestido
            };

            var listaRentabilidade = new List<ProdutoRentabilidadeSendEmail>();
            foreach (var rentabilidade in simulationResponse.ListaRentabilidade)
            {
                listaRentabilidade.Add(new ProdutoRentabilidadeSendEmail()
                {
                    RentabilidadeLiquida = rentabilidade.RentabilidadeLiquida,
                    Titulo = rentabilidade.Titulo
                });
            }

            // DadosSimulacaoAvancada is sent as an empty object, and AutorizaReceberInfoEmail is
            // always true, so the recipient's consent is not taken from the caller.
            var requestDTO = new SimulationSentEmailRequest()
            {
                ListaEvolucao = listaEvolucao,
                ListaSimulacaoAvancadaProdutos = listaProdutosSimulacao,
                ListaSimulacaoAvancadaIndexadores = listaIndexadoresSimulacao,
                DadosSimulacaoAvancada = new SimulacaoDadosSendEmail(),
                Titulo = tituloSimulacao,
                DadosEmail = new SimulationSendEmailRequestEmail
                {
                    AutorizaReceberInfoEmail = true,
                    EmailDestino = emailDestino
                },
                ListaTitulosSimulacao = listaTitulos,
                Simulacao = simulacao,
                ListaRentabilidade = listaRentabilidade
            };

            var response = await _conexaoHttp.PostAsync<SimulationSendEmailResponse>(AppSettings.ENDPOINT_SimulationSendEmail, requestDTO);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SimulationSendEmailResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// The title code becomes the only path segment of the advanced-simulation data request.
        /// </summary>
        public async Task<AdvancedSimulationDataResponse> ObterDadosSimulacaoAvancada(int codigoTitulo)
        {
            var route = $"/{codigoTitulo}";
            var response = await _conexaoHttp.GetAsync<AdvancedSimulationDataResponse>(AppSettings.ENDPOINT_AdvancedSimulationData + route);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new AdvancedSimulationDataResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        /// <summary>
        /// Posts to the same simulation endpoint as the basic overload, but with
        /// SimulationAdvancedRequest. That request also carries maturity, name and prefixed rate,
        /// plus the caller's indexer and product lists, which are passed by reference without being
        /// copied.
        /// </summary>
        public async Task<SimulationResponse> SimularAsync(SimulacaoPadrao titulo, string valorAporteMensal, string valorBrutoResgate, string valorInicial, DadosSimulacaoPadrao simulacaoPadrao, List<SimulacaoIndexador> listaSimulacaoAvancadaIndexadores, List<SimulacaoProduto> listaSimulacaoAvancadaProdutos, string tipoAplicacao, string tipoSimulacao)
        {
            var request = new SimulationAdvancedRequest();
            request.Titulo = new SimulationRequestTitulo()
            {
                Codigo = titulo.Codigo,
                DataVencimento = titulo.DataVencimento,
                Nome = titulo.Nome,
                RentabilidadePrefixadaTitulo = titulo.RentabilidadePrefixadaTitulo
            };
            request.Simulacao = new SimulationRequestSimulation();
            request.Simulacao.TipoAplicacao = tipoAplicacao;
            request.Simulacao.TipoSimulacao = tipoSimulacao;
            // As in the basic overload, blank amounts stay at their defaults, so only the amounts
            // that drive the chosen simulation type need to be filled.
            if (!string.IsNullOrEmpty(valorInicial))
                request.Simulacao.ValorInicial = UtilFormatacao.StringDecimalToDouble(valorInicial);
            if (!string.IsNullOrEmpty(valorAporteMensal))
                request.Simulacao.ValorAporteMensal = UtilFormatacao.StringDecimalToDouble(valorAporteMensal);
            if (!string.IsNullOrEmpty(valorBrutoResgate))
                request.Simulacao.ValorBrutoResgate = UtilFormatacao.StringDecimalToDouble(valorBrutoResgate);

            request.SimulacaoPadrao = simulacaoPadrao;
            request.ListaSimulacaoAvancadaIndexadores = listaSimulacaoAvancadaIndexadores;
            request.ListaSimulacaoAvancadaProdutos = listaSimulacaoAvancadaProdutos;

            var response = await _conexaoHttp.PostAsync<SimulationResponse>(AppSettings.ENDPOINT_Simulation, request);

            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SimulationResponse()
                {
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }

        public async Task<SemiannualTaxResponse> ObterTaxasSemestraisAsync(FiltroConsultaTaxaSemestral filtro)
        {
            // The participant segment is added only for a positive code. Year A and semester 1
            // give "A/1"; with participant 15 they give "A/1/15". A value of zero or less asks for
            // all participants.
            var participante = filtro.Participante > 0 ? $"/{filtro.Participante}" : string.Empty;
            var queryString = $"{filtro.Ano}/{filtro.Semestre}{participante}";

            var response = await _conexaoHttp.GetAsync<SemiannualTaxResponse>($"{AppSettings.ENDPOINT_SemiannualTax}/{queryString}");

            // On failure the new object keeps BizSts from whatever the connection returned, so any
            // business status is carried along with the transport error.
            if (!_conexaoHttp.SucessoChamadaHTTP)
                return new SemiannualTaxResponse()
                {
                    BizSts = response.BizSts,
                    SucessoChamadaHTTP = false,
                    DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
                };

            response.SucessoChamadaHTTP = true;
            return response;
        }
    }
}
