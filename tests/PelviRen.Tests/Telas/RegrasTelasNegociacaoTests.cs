/*
 * Drives the buy, redeem and Renda+ view models through their commands and checks what each sends
 * to its use case and where it navigates. Each test gets its own INavigationService recorder,
 * which writes page and parameters into _navegacoes; the static dialog, settings and telemetry
 * handlers hold no state and are shared. Two tests chain screens: the parameters recorded when the
 * redeem summary navigates are handed to the success view model. The buy summary's navigation
 * carries the agendamentoUnicoData key that the redeem-after-18h summary reads. Novos supplies the
 * New navigation mode for every OnNavigatedTo call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.Investir.Views.ViewModel;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Features.RendaMais.Views.ViewModel;
using PelviRen.Features.Resgatar.Domain;
using PelviRen.Features.Resgatar.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Tests.Domain;
using PelviRen.ValueObjects.Retirement;
using Xunit;

namespace PelviRen.Tests.Telas
{
    /// <summary>
    /// Routes and requests of the buy, redeem and Renda+ screens, with the use cases and the
    /// navigation replaced by recorders.
    /// </summary>
    public class RegrasTelasNegociacaoTests
    {
        /// <summary>
        /// Filled in call order; the Last and Single checks below depend on that order.
        /// </summary>
        private readonly List<(string Pagina, INavigationParameters Parametros)> _navegacoes = new List<(string, INavigationParameters)>();
        private readonly INavigationService _navegacao;
        /// <summary>
        /// Task-returning dialog calls complete at once and any other call returns true, so every
        /// question is answered yes.
        /// </summary>
        private static readonly IPageDialogService Dialogos = Fake<IPageDialogService>.Criar((m, a) => m.ReturnType == typeof(Task) ? Task.CompletedTask : (object)true);
        /// <summary>
        /// Every bool setting reads true and any other setting reads null.
        /// </summary>
        private static readonly IDadosSettings Settings = Fake<IDadosSettings>.Criar((m, a) => m.ReturnType == typeof(bool) ? (object)true : null);
        private static readonly ITelemetria Telemetria = Fake<ITelemetria>.Criar((m, a) => null);

        public RegrasTelasNegociacaoTests()
        {
            // Built in the constructor rather than as a static so it writes into this instance's
            // list.
            _navegacao = Fake<INavigationService>.Criar((m, a) =>
            {
                // A call with only a page name is stored with null parameters.
                _navegacoes.Add(((string)a[0], a.Length > 1 ? (INavigationParameters)a[1] : null));
                return null;
            });
        }

        /// <summary>
        /// Turns key/value pairs into NavigationParameters and adds the internal __NavigationMode
        /// entry set to New, which Prism reads as a forward navigation.
        /// </summary>
        private static NavigationParameters Novos(params (string, object)[] valores)
        {
            var parametros = new NavigationParameters();
            foreach (var (chave, valor) in valores) parametros.Add(chave, valor);
            ((INavigationParametersInternal)parametros).Add("__NavigationMode", NavigationMode.New);
            return parametros;
        }

        [Fact]
        public void Resgate_apos_18h_agenda_por_quantidade_e_o_sucesso_fecha_no_resgate()
        {
            object[] agendado = null;
            // The handler keeps the whole argument array so positions 0, 1, 3, 4 and 6 can be
            // checked, and it answers with protocol 77.
            var agendar = Fake<IPostAgendarOperacaoUseCase>.Criar((m, a) => { agendado = a; return new SchedulingPostResponse { SucessoChamadaHTTP = true, Protocolo = new Operacao { NumeroProtocolo = 77 } }; });
            var resumo = new ResgatarResumoHojeApos18ViewModel(agendar, _navegacao, Dialogos, Settings, Telemetria);
            // The calculation carries only Codigo 5 and an adjusted quantity; the cart item with
            // the same Codigo 5 supplies the Titulo.
            var calculo = new OperationValueAndTaxCalculationResponse
            {
                ListaTitulosOperacao = new List<TituloOperacao> { new TituloOperacao { Titulo = new Titulo { Codigo = 5 }, OperacaoInvestidorValorCalculadoAjustado = new OperacaoInvestidorValorCalculadoAjustado { QuantidadeOperacaoAjustada = 0.5 } } }
            };
            var carrinho = new List<Titulo> { new Titulo { Codigo = 5, ValorOperacaoInformadoCarrinho = "100,00" } };

            resumo.OnNavigatedTo(Novos(("agendamentoUnicoData", new DateTime(2026, 12, 14, 18, 0, 0)), ("operationValueAndTaxCalculationResponse", calculo),
                ("paramListaTitulosCarrinho", carrinho), ("instituicaoFinanceira", new InstituicaoFinanceira { Codigo = 9, Nome = "Corretora" })));
            resumo.ConfirmarCommand.Execute();

            // Only the day/month/year part of the scheduling date is shown.
            Assert.Equal("14/12/2026", resumo.Data);
            Assert.Equal(9, agendado[0]);
            // Assert.Same: the scheduled item holds the cart's own Titulo object, not the
            // calculation's.
            Assert.Same(carrinho[0], ((List<TituloOperacao>)agendado[1]).Single().Titulo);
            // The request is scheduled as redeem only, of redeem type, by quantity.
            Assert.Equal(new object[] { EnumDuracaoAgendamento.APENAS_RESGATE, (int)EnumTipoAgendamento.RESGATE, (int)EnumModalidadeAgendamento.RESG_PROG_QTD }, new[] { agendado[3], agendado[4], agendado[6] });
            // Exactly one navigation happens, and its parameters feed the next screen.
            var (pagina, parametros) = Assert.Single(_navegacoes);
            Assert.EndsWith("/ResgatarConfirmacaoSucessoPage", pagina);

            var sucesso = new ResgatarConfirmacaoSucessoViewModel(_navegacao, Dialogos, Settings, Telemetria);
            // The success screen receives exactly what the summary sent.
            sucesso.OnNavigatedTo(parametros);
            sucesso.FecharCommand.Execute();
            // Protocol 77 arrives as a number and is shown as text.
            Assert.Equal("77", sucesso.NumeroProtocolo);
            // Closing must return to the redeem page by its absolute route.
            Assert.Equal("DrataDex:///Menu/TDNavigationPage/ResgatarPage", _navegacoes.Last().Pagina);
        }

        [Fact]
        public void Resgate_de_hoje_confirma_os_itens_calculados_e_abre_o_detalhe_da_operacao()
        {
            object[] resgatado = null;
            var confirmar = Fake<IPostConfirmarResgateUseCase>.Criar((m, a) => { resgatado = a; return new RedemptionResponse { SucessoChamadaHTTP = true, Protocolo = new Operacao { NumeroProtocolo = 55 } }; });
            var resumo = new ResgatarResumoHojeViewModel(confirmar, _navegacao, Dialogos, Settings, Telemetria);
            var item = new TituloOperacao { Titulo = new Titulo { Codigo = 5 } };
            resumo.OnNavigatedTo(Novos(("instituicaoFinanceira", new InstituicaoFinanceira { Codigo = 9, Nome = "Corretora" }), ("operationValueAndTaxCalculationResponse", new OperationValueAndTaxCalculationResponse
            {
                Mercado = new Mercado(), TotalizadorOperacao = new TotalizadorOperacao { TotalResgateAjustado = 98.5 }, ListaTitulosOperacao = new List<TituloOperacao> { item }
            })));

            resumo.ConfirmarCommand.Execute();

            Assert.Equal(9, resgatado[0]);
            // Same object: the calculated item goes to the use case unchanged.
            Assert.Same(item, ((List<TituloOperacao>)resgatado[1]).Single());
            var (pagina, parametros) = Assert.Single(_navegacoes);
            Assert.EndsWith("/ConsultaDetalheOperacaoPage", pagina);
            // The detail page gets the protocol as an int and the operation type as the enum
            // value.
            Assert.Equal(55, parametros["paramDetalhesOperacaoNumeroProtocolo"]);
            Assert.Equal(EnumTipoOperacao.RESGATE, parametros["paramDetalhesOperacaoTipoOperacao"]);
        }

        [Fact]
        public void Compra_de_hoje_com_mercado_fechado_vai_ao_agendamento_com_corretora_e_titulos()
        {
            var fechamento = new DateTime(2026, 12, 14, 18, 0, 0);
            // The use case succeeds with "0" but reports the market in the scheduling situation,
            // with a closing time.
            var confirmar = Fake<IConfirmarInvestimentoUseCase>.Criar((m, a) => new InvestmentResponse
            {
                SucessoChamadaHTTP = true, BizSts = new BizSts { CodigoRetorno = "0" }, Mercado = new Mercado { Situacao = Mercado.SITUACAO_AGENDAMENTO, DataHoraFechamento = fechamento }
            });
            // The session handler returns null for every call.
            var resumo = new InvestirResumoHojeViewModel(confirmar, _navegacao, Dialogos, Fake<IDadosSessao>.Criar((m, a) => null), Settings, Telemetria);
            var instituicao = new InstituicaoFinanceira { Codigo = 9, Nome = "Corretora" };
            var carrinho = new List<Titulo> { new Titulo { Codigo = 5, Nome = "Tesouro Selic 2029" } };
            resumo.OnNavigatedTo(Novos(("paramListaTitulosCarrinho", carrinho), ("instituicaoFinanceira", instituicao), ("operationValueAndTaxCalculationResponse", new OperationValueAndTaxCalculationResponse
            {
                Mercado = new Mercado(), TotalizadorOperacao = new TotalizadorOperacao(), ListaTitulosOperacao = new List<TituloOperacao> { new TituloOperacao { Titulo = new Titulo { Nome = "Tesouro Selic 2029" } } }
            })));

            resumo.ConfirmarCommand.Execute();

            var (pagina, parametros) = Assert.Single(_navegacoes);
            // A relative route, unlike the absolute routes used elsewhere, so Prism pushes the
            // page onto the current stack.
            Assert.Equal("InvestirResumoHojeApos18Page", pagina);
            // The closing time becomes the scheduling date, under the key the after-18h summary
            // reads in the first test.
            Assert.Equal(fechamento, parametros["agendamentoUnicoData"]);
            Assert.Same(instituicao, parametros["instituicaoFinanceira"]);
            // The same institution and cart objects are passed on, not copies.
            Assert.Same(carrinho, parametros["paramListaTitulosCarrinho"]);
        }

        [Fact]
        public void Minha_aposentadoria_filtra_metas_pela_corretora_e_sem_metas_abre_a_pagina_vazia()
        {
            // Two goals, from participants "1" and "2".
            var metas = new List<ConsolidatedStatementReportItem>
            {
                new ConsolidatedStatementReportItem { Participant = new Participant { ParticipantCode = "1" } },
                new ConsolidatedStatementReportItem { Participant = new Participant { ParticipantCode = "2" } }
            };
            // IsLogado answers true; every other session call returns a user with institutions 1
            // and 2.
            var sessao = Fake<IDadosSessao>.Criar((m, a) => m.Name == nameof(IDadosSessao.IsLogado) ? (object)true
                : new Usuario { ListaInstituicaoFinanceira = new List<InstituicaoFinanceira> { new InstituicaoFinanceira { Codigo = 1, Nome = "A" }, new InstituicaoFinanceira { Codigo = 2, Nome = "B" } } });
            var titulos = Fake<IGetTitulosRendaMaisUseCase>.Criar((m, a) => new TreasuryBondsInfoResponse { Mercado = new Mercado { Situacao = Mercado.SITUACAO_ABERTO } });
            // Builds the screen over a given statement, sharing this test's recorder so both uses
            // add to _navegacoes.
            RendaMaisViewModel Tela(List<ConsolidatedStatementReportItem> itens) => new RendaMaisViewModel(_navegacao, Dialogos, Settings, sessao,
                Fake<IGetExtratoRendaMaisUseCase>.Criar((m, a) => new BaseB3OpenBankingResponse<ConsolidatedStatementReport> { Data = new ConsolidatedStatementReport { ConsolidatedStatementReportItems = itens } }), titulos, Telemetria);

            var tela = Tela(metas);
            tela.OnNavigatedTo(Novos());
            // Picks the second listed institution and runs the command the picker would raise.
            tela.InstituicaoFinanceiraSelectedItem = tela.ListaInstituicoesFinanceiras[1];
            tela.SelectedIndexChangedInstituicaoCommand.Execute();

            // Only the goal of participant "2" is left, and it is flagged as first in the list.
            Assert.Same(metas[1], Assert.Single(tela.ListaTitulosRendaMais));
            Assert.True(metas[1].IsPrimeiroTitulo);
            // With goals present, nothing is navigated.
            Assert.Empty(_navegacoes);

            Tela(new List<ConsolidatedStatementReportItem>()).OnNavigatedTo(Novos());
            // Single across the whole test: only the empty statement caused a navigation.
            Assert.Equal("DrataDex:///Menu/TDNavigationPage/RendaMaisVazioPage", Assert.Single(_navegacoes).Pagina);
        }

        [Fact]
        public void Renda_mais_confirmado_mostra_so_os_protocolos_recebidos()
        {
            var tela = new RendaMaisConfirmadoViewModel(_navegacao, Dialogos, Settings, Telemetria);
            // Only the scheduling protocol is passed, with no immediate one.
            tela.OnNavigatedTo(Novos(("paramDetalhesOperacaoAgendNumeroProtocolo", 12)));

            // Without an immediate protocol, only the scheduling part shows, with the int 12
            // turned into "12".
            Assert.False(tela.IsAgora);
            Assert.True(tela.IsAgendamento);
            Assert.Equal("12", tela.NumeroProtocoloAgendamento);
        }
    }
}
