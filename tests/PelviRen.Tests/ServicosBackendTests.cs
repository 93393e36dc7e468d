/*
 * The app's services run against the shared environment fixture, and each test takes a fresh app
 * from NovoApp. The sign-in and activation tests register the device and then activate it with the
 * code the fixture provides, while the purchase test signs in through EntrarAsync. The purchase
 * feeds the fee calculation's result straight into the confirmation and then looks its protocol up
 * in the operations list. Status values are compared as strings: BizSts "0" on the paths expected
 * to succeed, and StatusLogin "1" or "2" for a login that passes or fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Enums;
using PelviRen.Models;
using Xunit;

namespace PelviRen.Tests
{
    // The app's own services (ServicoAutenticacao, RegistroAparelho, ServicoB3) against the back-end
    // stand-in: sign-in, device activation, a purchase and a simulation.
    [Collection("Ambiente")]
    public class ServicosBackendTests
    {
        private const string Cpf = "52998224725";
        private const string Senha = "Tesouro2024";
        /// <summary>
        /// Shared through the "Ambiente" collection, so every test here uses one fixture and its
        /// back-end data; xUnit runs the tests of one collection one at a time.
        /// </summary>
        private readonly AmbienteFixture _ambiente;

        public ServicosBackendTests(AmbienteFixture ambiente)
        {
            _ambiente = ambiente;
        }

        [Fact]
        public async Task Login_com_a_senha_certa_entra_e_com_a_errada_nao()
        {
            var app = _ambiente.NovoApp();
            await app.RegistroAparelho.RegistrarAparelhoAsync(Cpf, Senha);
            // Register first, then activate with the fixture's code for this app and CPF, so the
            // login below runs on an activated device.
            await app.RegistroAparelho.AtivarAparelhoAsync(Cpf, Senha, await _ambiente.CodigoAtivacaoAsync(app, Cpf));

            // A wrong password must come back with StatusLogin "2" and the right one with "1";
            // only the successful login is expected to leave a session token.
            Assert.Equal("2", (await app.Autenticacao.LoginAsync(Cpf, "Errada123")).StatusLogin);
            var certo = await app.Autenticacao.LoginAsync(Cpf, Senha);
            Assert.Equal("1", certo.StatusLogin);
            Assert.False(string.IsNullOrEmpty(app.DadosSessao.ObterTokenAutenticacaoCorrente()));
        }

        [Fact]
        public async Task Ativacao_com_o_codigo_errado_nao_registra_e_com_o_certo_registra()
        {
            var app = _ambiente.NovoApp();
            var registro = await app.RegistroAparelho.RegistrarAparelhoAsync(Cpf, Senha);
            Assert.Equal("0", registro.BizSts.CodigoRetorno);
            var codigo = await _ambiente.CodigoAtivacaoAsync(app, Cpf);

            // Picks a code sure to differ from the real one: if the fixture returned "000000" the
            // wrong try uses "111111", otherwise it uses "000000".
            var errado = await app.RegistroAparelho.AtivarAparelhoAsync(Cpf, Senha, codigo == "000000" ? "111111" : "000000");
            Assert.NotEqual("0", errado.BizSts.CodigoRetorno);
            // A refused activation must leave the device unregistered, so the later success is not
            // masked by the failed try.
            Assert.False(await app.RegistroAparelho.AparelhoPossuiRegistroAsync(Cpf));

            var certo = await app.RegistroAparelho.AtivarAparelhoAsync(Cpf, Senha, codigo);
            Assert.Equal("0", certo.BizSts.CodigoRetorno);
            Assert.True(await app.RegistroAparelho.AparelhoPossuiRegistroAsync(Cpf));
        }

        [Fact]
        public async Task Compra_aparece_na_lista_de_operacoes()
        {
            var app = _ambiente.NovoApp();
            await _ambiente.EntrarAsync(app, Cpf, Senha);
            // The market state lives in the shared back-end data, so it is changed under that
            // object's Trava lock; the purchase then runs with the market marked "aberto".
            lock (_ambiente.Backend.Trava)
                _ambiente.Backend.Dados.Mercado.Situacao = "aberto";

            var taxas = await app.ServicoB3.CalcularTaxasAsync(1, 3, new List<Titulo> { new Titulo { Codigo = 101, ValorOperacaoInformadoCarrinho = "500,00" } });
            Assert.Equal("0", taxas.BizSts.CodigoRetorno);
            // The confirmation takes the calculated ListaTitulosOperacao rather than the cart, so
            // the adjusted values are the ones bought.
            var compra = await app.ServicoB3.ConfirmarInvestimentoAsync(3, taxas.ListaTitulosOperacao);
            Assert.Equal("0", compra.BizSts.CodigoRetorno);

            var operacoes = await app.ServicoB3.ConsultarOperacoesAsync(new FiltroConsulta { TipoOperacao = ((int)EnumTipoOperacao.INVESTIMENTO).ToString() }, 1, 10);
            // Exactly one investment in the first page of ten must carry the new protocol.
            var operacao = Assert.Single(operacoes.ListaOperacoes, o => o.NumeroProtocolo == compra.Protocolo.NumeroProtocolo);
            // Compared to two decimal places with the adjusted value from the fee calculation.
            Assert.Equal(taxas.ListaTitulosOperacao[0].OperacaoInvestidorValorCalculadoAjustado.ValorOperacaoAjustado, operacao.ValorOperacao, 2);
        }

        [Fact]
        public async Task Simulacao_muda_com_o_valor()
        {
            var app = _ambiente.NovoApp();

            // Same bond and kind of simulation, only the amount differs; no sign-in happens in
            // this test.
            var mil = await app.ServicoB3.SimularAsync(101, null, null, "1.000,00", Simulacao.TP_APLICACAO_UNICA, Simulacao.TP_SIMULACAO_APLICACAO);
            var cincoMil = await app.ServicoB3.SimularAsync(101, null, null, "5.000,00", Simulacao.TP_APLICACAO_UNICA, Simulacao.TP_SIMULACAO_APLICACAO);

            Assert.True(mil.SucessoChamadaHTTP, mil.DescricaoErroChamadaHTTP);
            Assert.Equal(1000, mil.Simulacao.ValorInicialInvestido, 2);
            // Five times the amount must give more than four times the gross redemption, a lower
            // bound rather than an exact ratio.
            Assert.True(cincoMil.Simulacao.ValorResgateBrutoPretendido > 4 * mil.Simulacao.ValorResgateBrutoPretendido);
        }
    }
}
