/*
 * Drives the landing-page and logged-in home view models on their own, with Falso fakes in place
 * of navigation, settings, dialogs and telemetry. Each test sets answers in a fake's Respostas,
 * keyed by method name, then calls OnNavigatedTo with parameters built by Parametros.Com. It then
 * asserts on the calls the fakes recorded in Chamadas. Navigation asserts read only the most
 * recent recorded call. xUnit creates a new instance for each test case, so the fakes start empty
 * every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using PelviRen.DadosLocais;
using PelviRen.Features.Inicio.Domain;
using PelviRen.Features.Inicio.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using Xunit;

namespace PelviRen.Tests.TelasLogin
{
    // Rules of the landing page (the login screen every redirect opens) and the logged-in home.
    public class InicioTests
    {
        readonly Falso<INavigationService> _navegacao = Falso<INavigationService>.Criar();
        readonly Falso<IDadosSettings> _settings = Falso<IDadosSettings>.Criar();
        readonly IPageDialogService _dialogos = Falso<IPageDialogService>.Criar().Objeto;
        readonly ITelemetria _telemetria = Falso<ITelemetria>.Criar().Objeto;

        /// <summary>
        /// These are the arguments of the most recent call on the navigation fake. For a page
        /// navigation, index 0 is the target and index 1 the parameters. Last() throws if nothing
        /// navigated, which fails the test.
        /// </summary>
        object[] UltimaNavegacao => _navegacao.Chamadas.Last().Args;

        /// <summary>
        /// The session fake and the EventAggregator are new on each call, so nothing published to
        /// one view model reaches another.
        /// </summary>
        InicioNaoLogadoComTransicaoViewModel CriarInicio() =>
            new InicioNaoLogadoComTransicaoViewModel(_navegacao.Objeto, _dialogos, _telemetria, _settings.Objeto, Falso<IDadosSessao>.Criar().Objeto, new EventAggregator());

        [Theory]
        [InlineData(true, "52998224725", "LoginComBiometriaPage")]
        [InlineData(false, "52998224725", "LoginPage")]
        [InlineData(true, null, "LoginPage")]
        public void Inicio_entrar_usa_a_biometria_so_quando_ligada_para_um_cpf_guardado(bool biometriaLigada, string cpf, string tela)
        {
            // The rows cover three cases. Biometrics on with a saved CPF opens
            // LoginComBiometriaPage. Biometrics off, or no saved CPF (null), falls back to
            // LoginPage.
            _settings.Respostas["IsBiometriaLigada"] = _ => biometriaLigada;
            _settings.Respostas["ObtemCpfUltimoUsuario"] = _ => cpf;
            var vm = CriarInicio();
            // The destination received on arrival must reach whichever login page opens,
            // unchanged, as the second assertion checks.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramTelaDestinoAposLogin", "ConsultaPage")));

            ((ICommand)vm.EntrarCommand).Execute(null);

            Assert.Equal(tela, UltimaNavegacao[0]);
            Assert.Equal("ConsultaPage", ((INavigationParameters)UltimaNavegacao[1])["paramTelaDestinoAposLogin"]);
        }

        [Fact]
        public void Inicio_na_raiz_abre_o_destino_depois_do_login()
        {
            // A failed GoBackAsync leaves the page acting as the navigation root, with nothing
            // behind it to return to.
            _navegacao.Respostas["GoBackAsync"] = _ => new NavigationResult { Success = false };
            var vm = CriarInicio();
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New, ("paramTelaDestinoAposLogin", "SonhoListaPage")));

            // The page returns from login with paramBackOrigemLogin and cannot go back. It is
            // expected to open the stored destination by an absolute URI under the menu.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.Back, ("paramBackOrigemLogin", true)));

            Assert.Equal("DrataDex:///Menu/TDNavigationPage/SonhoListaPage", UltimaNavegacao[0]);
        }

        [Fact]
        public void InicioLogado_lista_os_titulos_com_a_instituicao_e_abre_o_extrato_do_escolhido()
        {
            // The first load asks for the current month, so this value depends on the day the test
            // runs, e.g. "202403" in March 2024.
            var anoMes = DateTime.Today.ToString("yyyyMM");
            var extrato = Falso<IGetExtratoConsolidadoUseCase>.Criar();
            // The same response answers both loads. After the reload the list therefore holds the
            // two titles of the one institution.
            extrato.Respostas["GetExtratoConsolidado"] = _ => new InvestorConsolidatedInvestmentReportResponse
            {
                ListaExtratoConsolidadoInstituicao = new List<ExtratoConsolidadoInstituicao>
                {
                    new ExtratoConsolidadoInstituicao
                    {
                        CdInstituicao = 386, NomeInstituicao = "Corretora A",
                        ExtratoConsolidadoInstituicaoTotal = new ExtratoConsolidadoInstituicaoTotal { ValorLiquido = 1500 },
                        ListaExtratoConsolidadoInstituicaoTitulo = new List<ExtratoConsolidadoInstituicaoTitulo> { new ExtratoConsolidadoInstituicaoTitulo(), new ExtratoConsolidadoInstituicaoTitulo() }
                    }
                }
            };
            var vm = new InicioLogadoViewModel(_navegacao.Objeto, _dialogos, _telemetria, _settings.Objeto, extrato.Objeto);

            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New));
            // A back navigation that carries a chosen month must cause a second statement request
            // for that month, as the first assertion checks.
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.Back, ("anoMesSelecionado", "202401"), ("naoRecarregarInstituicoesFinanceiras", true)));
            var item = vm.ListaTitulos[1];
            vm.ExtratoCommand.Execute(item);

            // Index 1 of each GetExtratoConsolidado call is the year-month. The order shows the
            // initial load comes before the reload.
            Assert.Equal(new[] { anoMes, "202401" }, extrato.Chamadas.Where(c => c.Metodo == "GetExtratoConsolidado").Select(c => c.Args).Select(a => (string)a[1]));
            // Each title copies its institution's code and name. Its position date is the last day
            // of the requested month, so "202401" gives "31/01/2024". Only the first title of an
            // institution has IsPrimeiroTitulo set.
            Assert.Equal((386, "Corretora A", "202401", "31/01/2024", false), (item.CodigoInstituicao, item.NomeInstituicao, item.AnoMesPosicao, item.DataPosicao, item.IsPrimeiroTitulo));
            Assert.True(vm.ListaTitulos[0].IsPrimeiroTitulo);
            Assert.Equal("ExtratoAnaliticoPage", UltimaNavegacao[0]);
            // Assert.Same requires the very item that was tapped to reach the statement page, not
            // an equal copy.
            Assert.Same(item, ((INavigationParameters)UltimaNavegacao[1])["itemExtratoConsolidado"]);
        }
    }
}
