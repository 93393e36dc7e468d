/*
 * Tests the operation-detail and scheduling-detail view models, built on Falso proxies for
 * navigation, dialogs, telemetry, settings and the use cases. Each test sets replies by method
 * name, drives the view model through OnNavigatedTo with parameters from Parametros.Com, and
 * checks both the arguments a use case received (the last entry of De) and the properties the view
 * model exposes. The navigation and dialog proxies are fields that the helpers and the test share,
 * so a test can set a dialog answer after building the view model and can inspect navigation calls
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Consulta.Domain;
using PelviRen.Features.Consulta.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Tests.TelasLogin;
using Xunit;

namespace PelviRen.Tests
{
    // Operation and schedule detail.
    public class ConsultaDetalheTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the calls these proxies record never leak
        /// between tests.
        /// </summary>
        readonly Falso<INavigationService> navegacao = Falso<INavigationService>.Criar();
        readonly Falso<IPageDialogService> dialogos = Falso<IPageDialogService>.Criar();

        /// <summary>
        /// Returns the view model and, through out, the use-case proxy so the test can check its
        /// arguments; GetDetalheOperacao answers with the same resposta whatever it is asked.
        /// </summary>
        ConsultaDetalheOperacaoViewModel DetalheOperacao(OperationDetailResponse resposta, out Falso<IGetDetalheOperacaoUseCase> useCase)
        {
            useCase = Falso<IGetDetalheOperacaoUseCase>.Criar();
            useCase.Responde("GetDetalheOperacao", _ => resposta);
            // Telemetry, settings and the PagTesouro use case get proxies with no replies set, so
            // their calls return defaults or completed tasks.
            return new ConsultaDetalheOperacaoViewModel(navegacao.Objeto, dialogos.Objeto, Falso<ITelemetria>.Criar().Objeto,
                Falso<IDadosSettings>.Criar().Objeto, useCase.Objeto, Falso<IPagTesouroRequestPaymentRequestUseCase>.Criar().Objeto);
        }

        /// <summary>
        /// Protocol 77, one bond line and an institution with IndPagTesouro true; the only thing
        /// that varies between tests is the payment information.
        /// </summary>
        static OperationDetailResponse Operacao(PaymentInformation pagamento) => new OperationDetailResponse
        {
            Operacao = new Operacao { NumeroProtocolo = 77, Status = "Aguardando pagamento", DataRealizacao = DateTime.Today, DataLiquidacao = DateTime.Today.AddDays(1) },
            InstituicaoFinanceira = new InstituicaoFinanceira { Nome = "Corretora", IndPagTesouro = true },
            ListaDadosNegociacaoTitulo = new List<DadosNegociacaoTitulo> { new DadosNegociacaoTitulo() },
            PaymentInformation = pagamento
        };

        [Fact]
        public void DetalheOperacao_depois_do_investimento_le_o_tipo_enum_e_oferece_o_PIX()
        {
            var vm = DetalheOperacao(Operacao(null), out var useCase);

            // The operation type is passed as the enum value here, while the next test passes the
            // int 1.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New,
                ("paramDetalhesOperacaoTipoOperacao", EnumTipoAgendamento.INVESTIMENTO),
                ("paramDetalhesOperacaoNumeroProtocolo", 77),
                ("OrigemNavegacao", "INVESTIMENTO")));

            // INVESTIMENTO reaches the use case as 1, followed by protocol 77.
            Assert.Equal(new object[] { 1, 77 }, useCase.De("GetDetalheOperacao").Last());
            Assert.Equal("77", vm.NumeroProtocolo);
            Assert.Single(vm.ListaTitulosDetalhesOperacao);
            // An investment origin leads to step 2 and OrigemPagina true; with no payment
            // information and a PagTesouro institution, the PIX option is offered.
            Assert.Equal(2, vm.StepCompleto);
            Assert.True(vm.OrigemPagina);
            Assert.True(vm.FlagPagTesouro);
        }

        [Fact]
        public void DetalheOperacao_paga_mostra_o_status_e_esconde_o_PIX()
        {
            // A payment with status code 5 and the description "Pago".
            var pago = new PaymentInformation { PaymentInformationStatus = new PaymentInformationStatus { PaymentInformationStatusCode = 5, PaymentInformationStatusDescription = "Pago" } };
            var vm = DetalheOperacao(Operacao(pago), out _);

            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramDetalhesOperacaoTipoOperacao", 1), ("paramDetalhesOperacaoNumeroProtocolo", 77)));

            // Once the payment information carries a status, the PIX option is hidden and the
            // status text is shown instead.
            Assert.False(vm.FlagPagTesouro);
            Assert.True(vm.FlagStatusPayment);
            Assert.Equal("Pago", vm.StatusPaymentText);
        }

        /// <summary>
        /// The scheduling use case answers an active schedule with one redemption line dated 2
        /// March 2026, and the reinvestment use case answers one reinvestment line; cancelar has no
        /// reply set.
        /// </summary>
        ConsultaDetalheAgendamentoViewModel DetalheAgendamento(out Falso<IGetDetalheReinvestimentoUseCase> reinvestimento, out Falso<ICancelarAgendamentoUseCase> cancelar)
        {
            var agendamento = Falso<IGetDetalheAgendamentoUseCase>.Criar();
            agendamento.Responde("GetDetalheAgendamento", _ => new SchedulingDetailResponse
            {
                Agendamento = new Agendamento { SituacaoProtocolo = "Ativo" },
                DadosTitulosResgateInvestimento = new List<DadosConsultaTitulosResgateInvestimento> { new DadosConsultaTitulosResgateInvestimento { DataOperacao = new DateTime(2026, 3, 2) } }
            });
            reinvestimento = Falso<IGetDetalheReinvestimentoUseCase>.Criar();
            reinvestimento.Responde("GetDetalheReinvestimento", _ => new ReinvestimentDetailResponse
            {
                DadosTitulosReinvestimento = new List<DadosConsultaTitulosReinvestimento> { new DadosConsultaTitulosReinvestimento() }
            });
            cancelar = Falso<ICancelarAgendamentoUseCase>.Criar();
            return new ConsultaDetalheAgendamentoViewModel(navegacao.Objeto, dialogos.Objeto, Falso<ITelemetria>.Criar().Objeto,
                Falso<IDadosSettings>.Criar().Objeto, agendamento.Objeto, reinvestimento.Objeto, cancelar.Objeto);
        }

        [Fact]
        public void DetalheAgendamento_de_reinvestimento_le_o_detalhe_de_reinvestimento()
        {
            var vm = DetalheAgendamento(out var reinvestimento, out _);

            // Type 3 takes the reinvestment route, whose use case receives only the protocol, 40.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramDetalheAgendamentoTipo", 3), ("paramDetalheAgendamentoProtocolo", 40)));

            Assert.Equal(new object[] { 40 }, reinvestimento.De("GetDetalheReinvestimento").Last());
            Assert.True(vm.IsReinvestimento);
            Assert.Single(vm.ListaTitulosReinvestimento);
            // The redemption list stays empty even though the scheduling reply had a line, so only
            // the reinvestment data is shown.
            Assert.Empty(vm.ListaTitulosResgateInvestimento);
        }

        [Fact]
        public void DetalheAgendamento_cancelado_com_confirmacao_volta_para_a_lista_recarregar()
        {
            var vm = DetalheAgendamento(out _, out var cancelar);
            // Every DisplayAlertAsync answers true, that is, the user confirms the cancellation.
            dialogos.Responde("DisplayAlertAsync", _ => true);
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramDetalheAgendamentoTipo", 1), ("paramDetalheAgendamentoProtocolo", 41)));
            // The date 2026-03-02 is shown as day/month/year.
            Assert.Equal("02/03/2026", vm.ListaTitulosResgateInvestimento[0].DataOperacaoFormatada);
            Assert.True(vm.IsExibeBotaoCancelar);

            ((ICommand)vm.CancelarAgendamentoCommand).Execute(null);

            // The cancel use case gets the type 1 and the protocol 41 that the view model received
            // on navigation.
            Assert.Equal(new object[] { 1, 41 }, cancelar.De("CancelarAgendamento").Last());
            // The first argument of the last GoBackAsync is the parameters handed back to the
            // previous page, which must carry the cancellation success key.
            var volta = (INavigationParameters)navegacao.De("GoBackAsync").Last()[0];
            Assert.True(volta.ContainsKey("paramBackCancelarAgendSucesso"));
        }
    }
}
