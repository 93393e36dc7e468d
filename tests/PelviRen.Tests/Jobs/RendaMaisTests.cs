/*
 * Exercises the Renda+ retirement screens: goals per institution, the simulation, the bond
 * details, the investment cart with immediate and monthly orders, redemption from a goal's
 * statement, and the saved simulation. Several tests set Dados.Mercado.Situacao to "aberto" under
 * Trava before driving the phone. Results are checked on screen and in the backend's Operacoes,
 * Agendamentos and CalculosRendaMais lists under the same lock. Simulacao chains NovoTelefone,
 * Aposentadoria and a scripted simulation, so the cart, details and simulation tests start from
 * the same simulated result.
 */
using System;
using System.Globalization;
using System.Linq;
using Backend;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // Renda+ retirement goals, from the phone's screen, against the back end stand-in.
    [Collection("Ambiente")]
    public class RendaMaisTests
    {
        readonly AmbienteFixture ambiente;

        public RendaMaisTests(AmbienteFixture ambiente)
        {
            this.ambiente = ambiente;
        }

        /// <summary>
        /// Sets the market status before login, so the screens loaded afterwards see it, then logs
        /// in the default investor.
        /// </summary>
        Telefone NovoTelefone(string mercado)
        {
            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.Mercado.Situacao = mercado;
            var telefone = new Telefone(ambiente);
            telefone.Entrar();
            return telefone;
        }

        Telefone Aposentadoria()
        {
            var telefone = NovoTelefone("aberto");
            telefone.Fazer("menu", "tap Minha Aposentadoria");
            return telefone;
        }

        Telefone Simulacao()
        {
            var telefone = Aposentadoria();
            // The value typed into field 5 is the desired income, which comes back as "R$
            // 3.000,00" on the result.
            telefone.Fazer("tap Nova Aposentadoria", "tap 2", "type 5 3000", "type 7 5000", "tap Simular");
            return telefone;
        }

        [Fact]
        public void Minhas_metas_renda_mais_por_instituicao()
        {
            var telefone = new Telefone(ambiente);
            // A new investor holding 10 units of bond 106 at XP, which the goal card shows as
            // "Títulos em carteira | 10,00".
            telefone.Entrar(Investidores.Novo(ambiente, (3, 106, 10, new DateTime(2025, 3, 10))), Investidores.Senha);
            var tela = telefone.Fazer("menu", "tap Minha Aposentadoria");
            Assert.Contains("[item] XP INVESTIMENTOS CCTVM S/A | Tesouro Renda+ | Aposentadoria Extra | 2049", tela);
            Assert.Contains("Títulos em carteira | 10,00", tela);

            // The calculation saved by a simulation (no broker) becomes the goal of the bond's holding.
            telefone.Fazer("tap Nova Aposentadoria", "tap 2", "type 5 2500", "type 7 1000");
            // The bonds still needed are the 600 of the goal less the 10 held.
            Assert.Contains("590,00", telefone.Fazer("tap Simular"));
            // Leaving and reopening Minha Aposentadoria reloads the goals, so the card shows the
            // saved target of 600 and the 2,500 income.
            telefone.Fazer("back");
            Assert.Contains("Meta de títulos | 600,00 | Renda Esperada | R$ 2.500,00", telefone.Fazer("menu", "tap Minha Aposentadoria"));
            tela = telefone.Fazer("tap Extrato");
            Assert.Contains("R$ 2.500,00", tela);
            Assert.Contains("600,00", tela);

            // A second investor with no holdings gets the empty state and its "Quero saber mais"
            // page.
            telefone = new Telefone(ambiente);
            telefone.Entrar(Investidores.Novo(ambiente), Investidores.Senha);
            Assert.Contains("Você ainda não tem nenhum Tesouro Renda+ contratado.", telefone.Fazer("menu", "tap Minha Aposentadoria"));
            Assert.Contains("Renda complementar", telefone.Fazer("tap Quero saber mais"));
        }

        [Fact]
        public void Simula_a_renda_da_aposentadoria()
        {
            // Tela is the screen left by the last command of the simulation.
            var tela = Simulacao().Tela;
            Assert.Contains("Renda mensal garantida em 2049", tela);
            Assert.Contains("Títulos necessários", tela);
            Assert.Contains("Sugestão de aporte mensal", tela);
            Assert.Contains("R$ 3.000,00", tela);
        }

        [Fact]
        public void Detalhes_do_titulo_renda_mais()
        {
            var tela = Simulacao().Fazer("tap Ver detalhes do título");
            Assert.Contains("== Detalhes do Título ==", tela);
            Assert.Contains("Início da renda", tela);
            Assert.Contains("15/01/2049", tela);
        }

        [Fact]
        public void Carrinho_agora_e_mensal_resumo_e_protocolos()
        {
            var telefone = Simulacao();
            // "pick 6" chooses the broker. "Agora e agendar mensalmente" makes the cart produce
            // both an immediate operation and a monthly schedule.
            var tela = telefone.Fazer("tap Investir", "pick 6 XP INVESTIMENTOS CCTVM S/A", "tap Agora e agendar mensalmente");
            Assert.Contains("Mercado aberto", tela);
            // The quoted text is a field's displayed value, which must survive the round trip
            // through the details page.
            Assert.Contains("\"4.999,43\"", tela);
            // Back from the bond's details, the amounts are still there.
            Assert.Contains("\"4.999,43\"", telefone.Fazer("tap Ver detalhes", "back"));
            // The schedule starts five days ahead and runs for 6 months.
            telefone.Fazer("type dd/mm/aaaa " + DateTime.Today.AddDays(5).ToString("dd/MM/yyyy"), "type Quantidade de meses 6");
            tela = telefone.Fazer("tap Avançar");
            Assert.Contains("== Resumo da Solicitação ==", tela);
            Assert.Contains("R$ 7.814,23", tela);
            // Back from the bond's details, the summary is still there.
            Assert.Equal(tela, telefone.Fazer("tap Ver detalhes", "back"));

            tela = telefone.Fazer("tap Confirmar");
            Assert.Contains("Seu investimento no Renda+ foi registrado com sucesso!", tela);
            Assert.Contains("Seu agendamento no Renda+ foi registrado com sucesso!", tela);
            lock (ambiente.Backend.Trava)
            {
                // The two newest backend records are this confirmation's operation and schedule,
                // and both protocol numbers appear on the screen.
                Assert.Contains(ambiente.Backend.Operacoes.Last().Numero.ToString(), tela);
                Assert.Contains(ambiente.Backend.Agendamentos.Last().Numero.ToString(), tela);
            }
        }

        [Fact]
        public void Agendamento_mensal_leva_a_quantidade_de_meses()
        {
            var telefone = Simulacao();
            telefone.Fazer("tap Investir", "pick 6 XP INVESTIMENTOS CCTVM S/A", "tap Agendar mensalmente");
            telefone.Fazer("type dd/mm/aaaa " + DateTime.Today.AddDays(5).ToString("dd/MM/yyyy"), "type Quantidade de meses 6", "tap Avançar");
            var tela = telefone.Fazer("tap Confirmar");
            Assert.Contains("Seu agendamento no Renda+ foi registrado com sucesso!", tela);
            lock (ambiente.Backend.Trava)
            {
                var ag = ambiente.Backend.Agendamentos.Last();
                Assert.Contains(ag.Numero.ToString(), tela);
                // The stored schedule carries Duracao 3 and the typed month count as its Detalhe
                // text.
                Assert.Equal(3, ag.Duracao);
                Assert.Equal("6", ag.Detalhe);
            }
        }

        [Fact]
        public void Carrinho_sem_sessao_volta_do_login_com_as_instituicoes()
        {
            // No login happens here, so the cart is reached without a session.
            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.Mercado.Situacao = "aberto";
            var telefone = new Telefone(ambiente);
            telefone.Fazer("menu", "tap Minha Aposentadoria", "tap Invista Agora", "tap 2", "type 5 3000", "type 7 5000", "tap Simular");
            // Without a session the duplicate-order query is refused before the cart sends the user to log in.
            telefone.Fazer("tap Investir", "tap Agora", "tap Avançar", "answer OK");
            // After login the cart resumes; the broker is picked only then and the summary opens.
            telefone.Entrar(Investidores.Novo(ambiente), Investidores.Senha);
            Assert.Contains("== Resumo da Solicitação ==", telefone.Fazer("pick 6 XP INVESTIMENTOS CCTVM S/A", "tap Avançar"));
        }

        [Fact]
        public void Extrato_de_uma_meta_e_resgate_a_partir_dele()
        {
            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.Mercado.Situacao = "aberto";
            // The goal comes from holding 10 units of bond 106 at XP.
            var cpf = Investidores.Novo(ambiente, (3, 106, 10, new DateTime(2025, 3, 10)));
            var telefone = new Telefone(ambiente);
            telefone.Entrar(cpf, Investidores.Senha);
            telefone.Fazer("menu", "tap Minha Aposentadoria");
            var tela = telefone.Fazer("tap Extrato");
            Assert.Contains("== Extrato ==", tela);
            Assert.Contains("Valor bruto", tela);

            tela = telefone.Fazer("tap Resgatar");
            Assert.Contains("== Resgatar ==", tela);
            Assert.Contains("Tesouro Renda+", tela);
            Assert.Contains("Quantidade disponível", tela);

            // The field shown with its "0,00" placeholder gets 100000 before "Resgatar" opens the
            // summary.
            Assert.Contains("== Resumo da Solicitação ==", telefone.Fazer("type 0,00 100000", "tap Resgatar"));
            Assert.Contains("Número do protocolo", telefone.Fazer("tap Continuar"));
            lock (ambiente.Backend.Trava)
                Assert.True(Calculos.Posicao(ambiente.Backend, cpf, 3, ambiente.Backend.Titulo(106), DateTime.Now).Quantidade < 10);
        }

        [Fact]
        public void O_calculo_da_aposentadoria_fica_salvo_atualizado_ou_trocado()
        {
            // A new investor with no holdings, so the only saved calculation comes from these
            // simulations.
            var cpf = Investidores.Novo(ambiente);
            var telefone = new Telefone(ambiente);
            telefone.Entrar(cpf, Investidores.Senha);
            telefone.Fazer("menu", "tap Minha Aposentadoria", "tap Invista Agora", "tap 2", "type 5 3000", "tap Simular");
            System.Threading.Thread.Sleep(1000); // TDCommand ignores a second tap within a second
            // Reopening the simulation shows the saved income of 3000 already filled in.
            Assert.Contains("\"3000\"", telefone.Fazer("back", "tap Invista Agora"));

            // The first step updates the income to 3500. After the one-second wait, option 3 is
            // simulated again with that income still filled in.
            telefone.Fazer("type 5 3500", "tap Simular", "back");
            System.Threading.Thread.Sleep(1000);
            telefone.Fazer("tap Invista Agora", "tap 3", "tap Simular");
            lock (ambiente.Backend.Trava)
            {
                // Exactly one saved calculation remains for this CPF. It holds the newer bond,
                // 107, and the updated income of 3500, so the earlier calculation was replaced
                // rather than added to.
                var salvo = Assert.Single(ambiente.Backend.CalculosRendaMais, c => c.Cpf == cpf);
                Assert.Equal((107, 3500.0), (salvo.Titulo, salvo.RendaDesejada));
            }
        }
    }
}
