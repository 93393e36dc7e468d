/*
 * Tests the savings-goal screens through Falso recorders: each Falso<T> gives Objeto to hand to
 * the view model, Responde to script a method's answer and De to read the argument lists of a
 * method's calls. With no goals, the list view must navigate to the empty-list page. The inclusion
 * view must cap bond allocations at the goal's target and save the goal with the capped
 * percentages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PelviRen.DadosLocais;
using PelviRen.Features.Sonhos.Domain;
using PelviRen.Features.Sonhos.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Tests.TelasLogin;
using Xunit;

namespace PelviRen.Tests
{
    // Savings goals: list and create.
    public class SonhosTests
    {
        /// <summary>
        /// These are fresh recorders for each test, since xUnit builds a new class instance every
        /// time.
        /// </summary>
        readonly Falso<INavigationService> navegacao = Falso<INavigationService>.Criar();
        readonly Falso<IPageDialogService> dialogos = Falso<IPageDialogService>.Criar();

        [Fact]
        public void SonhoLista_sem_sonhos_abre_a_pagina_vazia()
        {
            var sonhos = Falso<IGetSonhosUseCase>.Criar();
            sonhos.Responde("GetSonhos", _ => new InvestorDreamGetResponse { ListaSonho = new List<Sonho>() });
            var vm = new SonhoListaViewModel(navegacao.Objeto, dialogos.Objeto, Falso<ITelemetria>.Criar().Objeto, Falso<IDadosSettings>.Criar().Objeto, sonhos.Objeto);

            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New));

            Assert.False(vm.IsUsuarioComSonho);
            // The last NavigateAsync call is the one that counts, and its first argument is the
            // absolute route.
            Assert.Equal("DrataDex:///Menu/TDNavigationPage/SonhoListaVaziaPage", navegacao.De("NavigateAsync").Last()[0]);
        }

        [Fact]
        public void SonhoInclusao_limita_os_titulos_a_meta_e_salva_o_sonho()
        {
            // Each bond contributes ValorLiquido times the allocated percentage, so 60 % of a's
            // 1000 is 600.
            var a = new TituloParaSonho { NomeTitulo = "Tesouro Selic 2029", ValorLiquido = 1000, PercentualDisponivelParaAlocacao = 100 };
            var b = new TituloParaSonho { NomeTitulo = "Tesouro Prefixado 2027", ValorLiquido = 2000, PercentualDisponivelParaAlocacao = 50 };
            var titulos = Falso<IGetTitulosPorSonhoUseCase>.Criar();
            titulos.Responde("GetTitulos", _ => new DreamAvailableBondsResponse { ListaTitulosDisponiveisSonho = new List<TituloParaSonho> { a, b } });
            var incluir = Falso<IIncluirSonhoUseCase>.Criar();
            var vm = new SonhoInclusaoViewModel(incluir.Objeto, Falso<IEditarSonhoUseCase>.Criar().Objeto, Falso<IGetSonhosUseCase>.Criar().Objeto, titulos.Objeto, navegacao.Objeto, Falso<IDadosSettings>.Criar().Objeto, dialogos.Objeto, Falso<ITelemetria>.Criar().Objeto);
            vm.OnNavigatedTo(Parametros.Com(NavigationMode.New));

            // The name is set and then its selection command is run by hand, as a picker would
            // after a change.
            vm.NomeSonhoPadraoSelectedItem = Sonho.NOME_SONHO_PADRAO_Casa;
            ((ICommand)vm.SelectedIndexChangedNomeSonhoCommand).Execute(null);
            vm.ValorMetaSonhoFormatado = "1.000,00";
            a.PercentualTituloAlocadoSonhoEdicao = 60;
            ((ICommand)vm.SelecionarTituloCommand).Execute(a);
            // 30 % of b's 2000 is another 600, which the selection then trims.
            b.PercentualTituloAlocadoSonhoEdicao = 30;
            ((ICommand)vm.SelecionarTituloCommand).Execute(b);

            // 600 + 600 passes the 1000 target, so the second bond keeps only 400 (20 %).
            Assert.Equal(20, b.PercentualTituloAlocadoSonhoEdicao, 6);
            // The currency text may use a non-breaking space, which is turned into a plain one so
            // the comparison does not depend on that character.
            Assert.Equal("R$ 1.000,00", vm.TotalLiquidoCalculadoFormatado.Replace('\u00a0', ' '));

            ((ICommand)vm.SalvarCommand).Execute(null);

            // The Sonho passed to the last IncluirSonho call is what the view model saved.
            var sonho = (Sonho)incluir.De("IncluirSonho").Last()[0];
            Assert.Equal("Casa", sonho.Nome);
            Assert.Equal(1000, sonho.MetaAtingir);
            // Saved percentages follow selection order, with b at its trimmed 20.
            Assert.Equal(new double[] { 60, 20 }, sonho.ListaTitulosVinculados.Select(t => t.PercentualTituloAlocadoSonho));
            // After saving, the absolute route returns to the goal list.
            Assert.Equal("DrataDex:///Menu/TDNavigationPage/SonhoListaPage", navegacao.De("NavigateAsync").Last()[0]);
        }
    }
}
