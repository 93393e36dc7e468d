/*
 * Drives redemptions on the phone for the default investor and checks the screens, the positions,
 * the operations and the schedules. NovoTelefone sets the market state, then logs in.
 * CarrinhoSelicXp continues through Resgatar: it picks the institution, selects the first bond and
 * types 100000, which the cart shows as R$ 1.000,00. Each test shares one investor and one back
 * end with the rest of the collection, so a completed redemption lowers the position later tests
 * see. Back end reads happen under Backend.Trava.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // Redeeming bonds, from the phone's screen, against the back end stand-in.
    [Collection("Ambiente")]
    public class ResgatarTests
    {
        /// <summary>
        /// This fixture is shared with the other test classes in the "Ambiente" collection.
        /// </summary>
        readonly AmbienteFixture ambiente;

        public ResgatarTests(AmbienteFixture ambiente)
        {
            this.ambiente = ambiente;
        }

        /// <summary>
        /// The market state set here stays in place after the test.
        /// </summary>
        Telefone NovoTelefone(string mercado)
        {
            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.Mercado.Situacao = mercado;
            var telefone = new Telefone(ambiente);
            telefone.Entrar();
            return telefone;
        }

        Telefone CarrinhoSelicXp(string mercado)
        {
            var telefone = NovoTelefone(mercado);
            // Control 5 picks the institution. Selecionar takes the first bond, and the amount is
            // typed as digits into the "0,00" field.
            telefone.Fazer("menu", "tap Resgatar", "pick 5 XP INVESTIMENTOS CCTVM S/A", "tap Selecionar", "tap Ver carrinho", "type 0,00 100000");
            return telefone;
        }

        [Fact]
        public void Titulos_para_resgate_por_instituicao()
        {
            var telefone = NovoTelefone("aberto");
            telefone.Fazer("menu", "tap Resgatar");

            var tela = telefone.Fazer("pick 5 XP INVESTIMENTOS CCTVM S/A");
            // Only bonds held at the chosen institution are listed, each with what is available
            // for redemption.
            Assert.Contains("Tesouro Selic | 2029 | Rentabilidade | 0,095% | Disponível para Resgate", tela);
            Assert.DoesNotContain("Tesouro IPCA+", tela);
        }

        [Fact]
        public void Carrinho_de_resgate_datas_e_taxas()
        {
            var telefone = CarrinhoSelicXp("aberto");
            // The label and the value sit on consecutive screen lines, and the value's line starts
            // with its number 21. The newline is replaced because the screen text uses the
            // platform's line break.
            Assert.Contains("Valor total a resgatar\n21. R$ 1.000,00".Replace("\n", Environment.NewLine), telefone.Tela);
            // Agendar opens a date choice, and Agora goes back to redeeming today.
            Assert.Contains("Selecione uma Data", telefone.Fazer("tap Agendar"));

            telefone.Fazer("tap Agora");
            var tela = telefone.Fazer("tap Resgatar");
            // Gross value and fee are shown per bond. The fee amount is left unchecked.
            Assert.Contains("Tesouro Selic | 2029 | Valor bruto | R$ 861,83 | Taxa da B3 | R$ ", tela);
            Assert.Contains("Valor Após as Taxas:", tela);
        }

        [Fact]
        public void Resgata_hoje_e_a_posicao_diminui()
        {
            double antes;
            // Reads the position before redeeming. The redemption should take 0.05 off, so antes
            // 1.5 must show "1,450".
            lock (ambiente.Backend.Trava)
                antes = Backend.Calculos.Disponivel(ambiente.Backend, "52998224725", 3, 101, DateTime.Now);
            var telefone = CarrinhoSelicXp("aberto");
            telefone.Fazer("tap Resgatar");
            var tela = telefone.Fazer("tap Continuar");

            Assert.Contains("== Detalhe Operação ==", tela);
            lock (ambiente.Backend.Trava)
                Assert.Contains(ambiente.Backend.Operacoes.Last(o => o.Tipo == 3).Numero.ToString(), tela);
            Assert.Contains("Tesouro Selic | 2029 | Valor líquido", telefone.Fazer("menu", "tap Meus Investimentos"));
            Assert.Contains("Quantidade | " + (antes - 0.05).ToString("N3", new CultureInfo("pt-BR")), telefone.Tela);
        }

        [Fact]
        public void Resgate_apos_fechamento_ou_em_data_escolhida_vira_agendamento()
        {
            var telefone = CarrinhoSelicXp("fechado");
            // With the market closed, the app warns that values are set at the next business day's
            // opening. Confirming then registers a schedule.
            Assert.Contains("definidos na abertura de mercado do próximo dia útil", telefone.Fazer("tap Resgatar"));
            Assert.Contains("Seu agendamento de resgate foi registrado com sucesso!", telefone.Fazer("tap Confirmar agendamento"));

            // Seven days ahead, pushed past a weekend. A Saturday, for example, moves to Monday,
            // so the chosen date is always a weekday.
            var data = DateTime.Today.AddDays(7);
            while (data.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday)
                data = data.AddDays(1);
            telefone = CarrinhoSelicXp("aberto");
            telefone.Fazer("tap Agendar", "pick 25 " + data.ToString("dd/MM/yyyy"));
            Assert.Contains(data.ToString("dd/MM/yyyy"), telefone.Fazer("tap Resgatar"));
            var tela = telefone.Fazer("tap Confirmar agendamento");
            lock (ambiente.Backend.Trava)
            {
                var ag = ambiente.Backend.Agendamentos.Last();
                Assert.Contains(ag.Numero.ToString(), tela);
                // The schedule must have Tipo 2 and start on the chosen date.
                Assert.Equal((2, data), (ag.Tipo, ag.Inicio.Date));
            }
        }
    }
}
