/*
 * Builds real use cases over Fake repositories that answer every call with one fixed object, then
 * checks when a use case hands the reply back unchanged and when it throws. Two tests swap in a
 * real repository over a Fake IServicoB3 that records each call's arguments, to check the filters
 * a use case sends down. A third captures the request object a use case builds and sends to the
 * repository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Login.Data;
using PelviRen.Features.Login.Domain;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Features.Resgatar.Data;
using PelviRen.Features.Resgatar.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using PelviRen.ValueObjects;
using Xunit;

namespace PelviRen.Tests.Domain
{
    /// <summary>
    /// Rules the use cases add to the plain "call the repository, check the reply" pattern.
    /// </summary>
    public class RegrasUseCasesTests
    {
        /// <summary>
        /// Answers every telemetry call with null, so logging has no effect here.
        /// </summary>
        private static readonly ITelemetria Telemetria = Fake<ITelemetria>.Criar((m, a) => null);

        /// <summary>
        /// Every method of T returns resposta, wrapped in a completed task when the method returns
        /// Task&lt;T&gt;.
        /// </summary>
        private static T Responde<T>(object resposta) where T : class => Fake<T>.Criar((m, a) => resposta);

        [Fact]
        public async Task DadosCadastrais_codigo_positivo_volta_ao_login_e_falha_http_lanca()
        {
            var semCadastro = new InvestorRegistrationDataResponse { BizSts = new BizSts { CodigoRetorno = "2", DescricaoErro = "Sem cadastro" } };
            // A business code of "2" is returned as the same object, not thrown.
            Assert.Same(semCadastro, await new GetDadosCadastraisUseCase(Responde<ILoginRepository>(semCadastro), Telemetria).GetDadosCadastrais("12345678909"));

            var semConexao = new InvestorRegistrationDataResponse { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = "Sem conexão de dados ativa." };
            // An HTTP failure with the no-connection text must surface as SemConexaoException.
            await Assert.ThrowsAsync<SemConexaoException>(() => new GetDadosCadastraisUseCase(Responde<ILoginRepository>(semConexao), Telemetria).GetDadosCadastrais("12345678909"));
        }

        [Fact]
        public async Task RegistroAparelho_senha_errada_volta_sem_excecao()
        {
            var senhaErrada = new CryptoKeyRequestResponse { BizSts = new BizSts { CodigoRetorno = "1", DescricaoErro = "Senha inválida" } };
            // A code of "1" for a wrong password also returns the reply as is.
            Assert.Same(senhaErrada, await new SaveRegistroAparelhoUseCase(Responde<ILoginRepository>(senhaErrada), Telemetria).RegistrarAparelho("12345678909", "x"));
        }

        [Fact]
        public async Task AtivacaoAparelho_codigo_invalido_lanca_o_alerta()
        {
            var codigoInvalido = new CryptoKeyConfirmationResponse { BizSts = new BizSts { CodigoRetorno = "3", DescricaoErro = "Código de ativação inválido" } };
            var ex = await Assert.ThrowsAsync<AlertaDialogException>(() => new PostAtivarAparelhoUseCase(Responde<ILoginRepository>(codigoInvalido), Telemetria).AtivarAparelho("12345678909", "x", "000000"));
            // A code of "3" throws, and the exception message is the reply's DescricaoErro.
            Assert.Equal("Código de ativação inválido", ex.Message);
        }

        [Fact]
        public async Task DatasAgendamentoResgate_falha_http_volta_para_o_carrinho()
        {
            var falha = new RedemptionAvailableDatesResponse { SucessoChamadaHTTP = false, DescricaoErroChamadaHTTP = "Timeout client expirou" };
            // Here an HTTP failure is returned to the caller unchanged rather than thrown.
            Assert.Same(falha, await new GetDatasAgendamentoUseCase(Responde<IResgatarRepository>(falha), Telemetria).GetListaDatasAgendamentoResgate());
        }

        [Fact]
        public async Task TitulosResgate_todas_as_modalidades_pede_a_lista_de_resgate_sem_filtro()
        {
            var chamadas = new List<object[]>();
            // Records the argument array of every IServicoB3 call and answers each with an empty
            // bonds reply.
            var servico = Fake<IServicoB3>.Criar((m, a) => { chamadas.Add(a); return new TreasuryBondsInfoResponse(); });

            await new GetTitulosUseCase(new ResgatarRepository(servico), Telemetria).GetTitulos(modalidade: GetTitulosModalidadesEnum.Todas);

            Assert.Equal(new object[] { TipoTransacao.RESGATAR, Indexador.TODOS }, Assert.Single(chamadas));
        }

        [Fact]
        public async Task TitulosRendaMais_pede_so_os_titulos_renda_mais()
        {
            var chamadas = new List<object[]>();
            var servico = Fake<IServicoB3>.Criar((m, a) => { chamadas.Add(a); return new TreasuryBondsInfoResponse(); });

            // The repository's second service answers null to every call; the bonds request goes
            // only through IServicoB3.
            await new GetTitulosRendaMaisUseCase(new RendaMaisRepository(servico, Fake<IRendaMaisService>.Criar((m, a) => null)), Telemetria).GetTitulos(TipoTransacao.INVESTIR);

            // Exactly one call, with INVESTIR and the RENDAMAIS indexer.
            Assert.Equal(new object[] { TipoTransacao.INVESTIR, Indexador.RENDAMAIS }, Assert.Single(chamadas));
        }

        [Fact]
        public async Task EstimativaRendaMais_envia_titulo_e_renda_desejada()
        {
            CalculoRendaMais enviado = null;
            // Keeps the first argument of the repository call so the request the use case built
            // can be checked.
            var repositorio = Fake<IRendaMaisRepository>.Criar((m, a) => { enviado = (CalculoRendaMais)a[0]; return new BaseB3OpenBankingResponse<SimulacaoRendaMaisResponse>(); });

            await new CalcularEstimativasUseCase(repositorio, Telemetria).CalcularEstimativas(250, 1500m, 0m, 0m);

            // From the arguments 250 and 1500, the bond code lands in Calculo.Titulo.Codigo and
            // the desired income in Estimativa.Valor.
            Assert.Equal(250, enviado.Calculo.Titulo.Codigo);
            Assert.Equal(1500m, enviado.Calculo.Estimativa.Valor);
        }
    }
}
