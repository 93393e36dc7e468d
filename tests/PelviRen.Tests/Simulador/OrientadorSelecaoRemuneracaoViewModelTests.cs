/*
 * The advisor's return-type view model is built with recording handlers for navigation and its
 * three use cases. The coupon use case answers with two options, of which only "comCupom" has a
 * bond behind it. After a New navigation carrying the chosen term, AvancarCommand is expected to
 * skip the coupon question. It must then call the bond use case with its third argument true and
 * navigate once, to OrientadorResultadoPage.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.DadosLocais;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Features.Simulador.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Tests.Domain;
using Prism.Navigation;
using Prism.Services;
using Xunit;

namespace PelviRen.Tests.Simulador
{
    /// <summary>
    /// The advisor's return-type step, with the use cases and the navigation replaced by recorders.
    /// </summary>
    public class OrientadorSelecaoRemuneracaoViewModelTests
    {
        [Fact]
        public void Uma_so_opcao_de_cupom_pula_a_pergunta_e_busca_os_titulos_dessa_opcao()
        {
            bool? comCupom = null;
            var paginas = new List<string>();
            var navegacao = Fake<INavigationService>.Criar((m, a) => { paginas.Add((string)a[0]); return null; });
            // Records the third argument, the coupon choice the view model passes on.
            var titulos = Fake<IGetTitulosOrientadorUseCase>.Criar((m, a) => { comCupom = (bool)a[2]; return new InvestmentAdvisorResponse(); });
            var remuneracoes = Fake<IGetRemuneracaoOrientadorUseCase>.Criar((m, a) => new RemunerationResponse { ListaOrientador = new List<Orientador>() });
            var cupons = Fake<IGetCupomInvestimentoOrientadorUseCase>.Criar((m, a) => new CouponPaymentResponse
            {
                ListaOrientador = new List<Orientador>
                {
                    new Orientador { TipoPagamentoCupom = "semCupom", PossuiTituloAssociado = false },
                    new Orientador { TipoPagamentoCupom = "comCupom", PossuiTituloAssociado = true }
                }
            });
            var viewModel = new OrientadorSelecaoRemuneracaoViewModel(navegacao, Fake<IDadosSettings>.Criar((m, a) => true),
                Fake<IPageDialogService>.Criar((m, a) => Task.CompletedTask), titulos, remuneracoes, cupons, Fake<ITelemetria>.Criar((m, a) => null));

            // The internal __NavigationMode entry added next marks this as a New navigation, the
            // mode Prism reports for a forward move.
            var parametros = new NavigationParameters { { "paramSimuladorPrazoSelecionado", new Orientador { Titulo = new Titulo { PrazoInvestimento = "3" } } } };
            ((INavigationParametersInternal)parametros).Add("__NavigationMode", NavigationMode.New);
            viewModel.OnNavigatedTo(parametros);
            viewModel.AvancarCommand.Execute(new Orientador { Titulo = new Titulo { PerfilInvestidor = "IPCA" } });

            // comCupom is nullable, so this also fails if the bond use case was never called.
            Assert.True(comCupom);
            // Only one page is expected, so the question page is never visited.
            Assert.Equal(new[] { "OrientadorResultadoPage" }, paginas);
        }
    }
}
