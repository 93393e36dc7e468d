/*
 * Drives bond purchases through the phone's screens and checks the results on screen and in the
 * back end's lists. Each test first sets the market state and logs in a newly created investor
 * through NovoTelefone. Most tests then go through CarrinhoSelic to reach a cart that holds one
 * Selic bond, an institution and an amount. The back end comes from a fixture shared by the
 * "Ambiente" collection, so every direct read or write of it happens under Backend.Trava. The cpf
 * field carries the investor from the latest NovoTelefone call into the assertions that follow.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // Buying bonds, from the phone's screen, against the back end stand-in.
    [Collection("Ambiente")]
    public class InvestirTests
    {
        /// <summary>
        /// xUnit injects this fixture once for the whole "Ambiente" collection, so all test classes
        /// in it share one back end.
        /// </summary>
        readonly AmbienteFixture ambiente;

        public InvestirTests(AmbienteFixture ambiente)
        {
            this.ambiente = ambiente;
        }

        // Each phone is a new investor's, so a purchase made by one test is no duplicate for another.
        string cpf;

        /// <summary>
        /// The market state set here stays in place for later tests until one changes it. Each call
        /// overwrites cpf, so in a test that builds two phones, cpf names the second phone's
        /// investor.
        /// </summary>
        Telefone NovoTelefone(string mercado)
        {
            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.Mercado.Situacao = mercado;
            var telefone = new Telefone(ambiente);
            cpf = Investidores.Novo(ambiente);
            telefone.Entrar(cpf, Investidores.Senha);
            return telefone;
        }

        Telefone CarrinhoSelic(string mercado, string valor = "50000")
        {
            var telefone = NovoTelefone(mercado);
            // Opens Investir, filters by Selic, adds the first bond and opens the cart. It then
            // picks the institution in control 2 and types the amount, as digits, into the field
            // that shows "0,00".
            telefone.Fazer("menu", "tap Investir", "tap Selic", "tap Adicionar", "tap Ver carrinho", "pick 2 XP INVESTIMENTOS CCTVM S/A", "type 0,00 " + valor);
            return telefone;
        }

        /// <summary>
        /// Formats the day a given number of days from today as dd/MM/yyyy, the format the date
        /// fields take. For example, Data(5) gives the day five days ahead.
        /// </summary>
        static string Data(int dias) => DateTime.Today.AddDays(dias).ToString("dd/MM/yyyy");

        [Fact]
        public void Filtra_titulos_ve_detalhes_simula_e_adiciona_ao_carrinho()
        {
            var telefone = NovoTelefone("aberto");
            var tela = telefone.Fazer("menu", "tap Investir", "tap Selic");
            // The Selic filter must show the Selic bond and hide the prefixed ones.
            Assert.Contains("Tesouro Selic | 2029", tela);
            Assert.DoesNotContain("Tesouro Prefixado", tela);

            tela = telefone.Fazer("tap Ver detalhes e simular");
            Assert.Contains("== Detalhes do Título ==", tela);
            Assert.Contains("R$ 17.250,10", tela);
            Assert.Contains("Quanto quero investir hoje", telefone.Fazer("tap Simular"));

            // Two backs leave the simulator and the details page for the filtered list. There,
            // Adicionar puts the bond in the cart, and the cart button then shows a count of 1.
            telefone.Fazer("back", "back");
            Assert.Contains("Ver carrinho | 1", telefone.Fazer("tap Adicionar"));
        }

        [Fact]
        public void Carrinho_valores_instituicao_e_minimo()
        {
            var telefone = CarrinhoSelic("aberto");
            Assert.Contains("\"517,50\"", telefone.Tela);
            Assert.Contains("Quantidade aproximada do titulo", telefone.Tela);

            // Retyping 10000 lowers the amount below the bond's minimum, so Avançar raises an
            // alert. Answering OK closes it.
            telefone.Fazer("type 0,00 10000");
            Assert.Contains("menores que o Investimento Mínimo", telefone.Fazer("tap Avançar"));
            telefone.Fazer("answer OK");
        }

        [Fact]
        public void Investe_hoje_e_ve_o_protocolo_o_historico_e_a_posicao()
        {
            var telefone = CarrinhoSelic("aberto");
            double antes;
            // Reads the position before buying so the final check can expect exactly the bought
            // quantity on top. For example, antes 1.5 gives "Quantidade | 1,530" with N3 in pt-BR.
            lock (ambiente.Backend.Trava)
                antes = Backend.Calculos.Disponivel(ambiente.Backend, cpf, 3, 101, DateTime.Now);
            var tela = telefone.Fazer("tap Avançar");
            // The fee line must appear on the summary before Confirmar.
            Assert.Contains("Taxa da B3 | R$ 1,0", tela);
            tela = telefone.Fazer("tap Confirmar");

            Assert.Contains("== Detalhe Operação ==", tela);
            Assert.Contains("Seu pedido de investimento foi registrado com sucesso!", tela);
            int protocolo;
            lock (ambiente.Backend.Trava)
                protocolo = ambiente.Backend.Operacoes.Last(o => o.Cpf == cpf && o.Tipo == 1).Numero;
            Assert.Contains(protocolo.ToString(), tela);

            tela = telefone.Fazer("menu", "tap Meus Investimentos");
            Assert.Contains("Tesouro Selic | 2029 | Valor líquido", tela);
            Assert.Contains("Quantidade | " + (antes + 0.03).ToString("N3", new CultureInfo("pt-BR")), tela);
        }

        [Fact]
        public void Investir_com_mercado_fechado_vira_agendamento_unico()
        {
            // With the market closed, the same purchase becomes a schedule instead: Duracao 1 and
            // a start after today.
            var telefone = CarrinhoSelic("fechado");
            var tela = telefone.Fazer("tap Avançar", "tap Confirmar");

            Assert.Contains("Seu agendamento de investimento foi registrado com sucesso!", tela);
            lock (ambiente.Backend.Trava)
            {
                // Last() relies on no other test adding a schedule in between; xUnit runs a
                // collection's tests one at a time.
                var ag = ambiente.Backend.Agendamentos.Last();
                Assert.Contains(ag.Numero.ToString(), tela);
                Assert.Equal(1, ag.Duracao);
                Assert.True(ag.Inicio.Date > DateTime.Today);
            }
        }

        [Fact]
        public void Agenda_uma_data_e_mensal_por_meses()
        {
            var telefone = CarrinhoSelic("aberto");
            // Control 23 picks the schedule kind. Data única needs only the date.
            telefone.Fazer("tap Agendar", "pick 23 Data única", "type dd/mm/aaaa " + Data(5));
            Assert.Contains("== Resumo do Agendamento ==", telefone.Fazer("tap Avançar"));
            Assert.Contains("Nº do protocolo", telefone.Fazer("tap Confirmar"));

            // A second CarrinhoSelic call means a new investor, so the monthly schedule is not a
            // duplicate of the single-date one.
            telefone = CarrinhoSelic("aberto");
            telefone.Fazer("tap Agendar", "pick 23 Mensal", "type dd/mm/aaaa " + Data(5), "type Quantidade de meses 6");
            Assert.Contains("Quantidade de meses | 6", telefone.Fazer("tap Avançar"));
            var tela = telefone.Fazer("tap Confirmar");
            Assert.Contains("Seu agendamento de investimento foi registrado com sucesso!", tela);
            lock (ambiente.Backend.Trava)
            {
                var ag = ambiente.Backend.Agendamentos.Last();
                Assert.Contains(ag.Numero.ToString(), tela);
                // The month count is stored as the text "6" in Detalhe, and the start date is the
                // typed date.
                Assert.Equal(("6", DateTime.Today.AddDays(5)), (ag.Detalhe, ag.Inicio.Date));
            }
        }

        [Theory]
        [InlineData("aberto", null, "== Resumo da Solicitação ==")]
        [InlineData("aberto", "Data única", "== Resumo do Agendamento ==")]
        [InlineData("aberto", "Mensal", "== Resumo Agendamentos Mensais ==")]
        public void Cada_escolha_do_carrinho_leva_ao_seu_resumo(string mercado, string agendamento, string esperado)
        {
            var telefone = CarrinhoSelic(mercado);
            // A null agendamento skips Agendar, which leads to the plain request summary. The
            // month count is typed for every schedule kind, Data única included.
            if (agendamento != null)
                telefone.Fazer("tap Agendar", "pick 23 " + agendamento, "type dd/mm/aaaa " + Data(5), "type Quantidade de meses 3");
            Assert.Contains(esperado, telefone.Fazer("tap Avançar"));
        }
    }
}
