/*
 * Drives the phone's Consultas and Taxas Semestrais screens with Telefone.Fazer command scripts
 * and checks the returned screen text, mostly by matching or counting "[item]" lines. Most tests
 * seed their own investor through Investidores.Novo, so their rows don't mix with those of other
 * tests in the shared backend. Schedules and a payment-pending purchase are written straight into
 * the backend under its Trava lock before the phone logs in, so the app's first load already sees
 * them. Alerts a test raises are answered with "answer OK" before it ends.
 */
using System;
using System.Linq;
using Backend;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // Operations and schedules (Consultas), an operation's detail and its PIX payment, a
    // schedule's detail and cancelling, the semiannual fees.
    [Collection("Ambiente")]
    public class ConsultaTests
    {
        /// <summary>
        /// One fixture instance is shared by every class in the "Ambiente" xUnit collection, and
        /// those classes don't run in parallel, so backend data seeded here persists across tests.
        /// </summary>
        readonly AmbienteFixture ambiente;

        public ConsultaTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        /// <summary>
        /// Opens a new phone, logs in with this CPF and the common test password, and returns the
        /// phone on the screen reached after login.
        /// </summary>
        Telefone Entrar(string cpf)
        {
            var telefone = new Telefone(ambiente);
            telefone.Entrar(cpf, Investidores.Senha);
            return telefone;
        }

        /// <summary>
        /// Adds an active schedule directly to the backend, bypassing the app. Trava is held across
        /// NovoNumero and Add so that other code taking the same lock never sees a taken number
        /// without its schedule. Inicio is three days ahead, and Instituicao 3 is the one the
        /// screens show as XP INVESTIMENTOS.
        /// </summary>
        Agendamento Agendar(string cpf)
        {
            var e = ambiente.Backend;
            lock (e.Trava)
            {
                var ag = new Agendamento
                {
                    Numero = e.NovoNumero(), Cpf = cpf, Tipo = 1, Instituicao = 3, Duracao = 1, Modalidade = 1, Inicio = DateTime.Today.AddDays(3), Inclusao = DateTime.Now,
                    Itens = { new ItemOperacao { Titulo = 101, Valor = 500 } }
                };
                e.Agendamentos.Add(ag);
                return ag;
            }
        }

        // An investor with this many weekly purchases at XP from 05/01/2026 and one at NU on 10/06/2025.
        Telefone ComprasNaXpEUmaNaNu(int naXp)
        {
            // Each tuple gives institution, bond, quantity and date, which the detail test reads
            // back. With naXp = 12, the XP dates run weekly from 05/01/2026 to 23/03/2026 (05/01 +
            // 7·11 days), giving 13 operations in all.
            var compras = Enumerable.Range(0, naXp).Select(i => (3, 101, 0.1, new DateTime(2026, 1, 5).AddDays(7 * i)))
                .Append((27, 104, 1.0, new DateTime(2025, 6, 10))).ToArray();
            return Entrar(Investidores.Novo(ambiente, compras));
        }

        // On the filter page: NU INVEST's operations of 2025; returns the list it opens.
        static string FiltraNuEm2025(Telefone telefone) =>
            telefone.Fazer("type \"Selecione a Data Inicial\" 01/01/2025", "type \"Selecione a Data Final\" 31/12/2025",
                "pick \"Selecione a Instituição Financeira\" NU INVEST", "tap Aplicar");

        [Fact]
        public void Operacoes_mais_10_e_filtro()
        {
            // 13 operations: the first page holds 10, and one "+ 10 itens" brings in the remaining
            // 3.
            var telefone = ComprasNaXpEUmaNaNu(12);

            var tela = telefone.Fazer("menu", "tap Consultas");
            Assert.Equal(10, tela.Split('\n').Count(l => l.Contains("[item] Investimento")));
            tela = telefone.Fazer("tap + 10 itens");
            Assert.Equal(13, tela.Split('\n').Count(l => l.Contains("[item] Investimento")));

            // Filter options open from the list before the filter is applied.
            Assert.Contains("== Opções do Filtro ==", telefone.Fazer("tap 1"));
            tela = FiltraNuEm2025(telefone);
            Assert.Contains("== Consulta ==", tela);
            // Only the NU purchase fits both the institution and the 2025 range, because every XP
            // purchase is dated 2026.
            Assert.Contains("[item] Investimento | 10/06/2025 |", tela);
            Assert.DoesNotContain("XP INVESTIMENTOS", tela);
        }

        [Fact]
        public void Filtro_depois_de_uma_pagina_a_mais_mostra_so_o_filtro()
        {
            // 23 operations: after one extra page, 20 are loaded and more remain. The filtered
            // result must replace that paged list rather than be appended to it.
            var telefone = ComprasNaXpEUmaNaNu(22);
            telefone.Fazer("menu", "tap Consultas", "tap + 10 itens", "tap 1");

            var tela = FiltraNuEm2025(telefone);
            Assert.Contains("[item] Investimento | 10/06/2025 |", tela);
            Assert.DoesNotContain("XP INVESTIMENTOS", tela);
        }

        [Fact]
        public void Lista_os_agendamentos()
        {
            var cpf = Investidores.Novo(ambiente, (3, 101, 0.5, new DateTime(2025, 3, 10)));
            // The schedule is added before login so the list loaded after "tap AGENDAMENTOS"
            // includes it.
            var ag = Agendar(cpf);
            var telefone = Entrar(cpf);

            var tela = telefone.Fazer("menu", "tap Consultas", "tap AGENDAMENTOS");
            // The first date is today's because Inclusao was set to DateTime.Now. The "Início em"
            // date is the Inicio set by Agendar.
            Assert.Contains($"[item] Investimento | {DateTime.Today:dd/MM/yyyy} | Início em: | {ag.Inicio:dd/MM/yyyy} | Nº do protocolo - {ag.Numero} | XP INVESTIMENTOS CCTVM S/A | Status | Ativo", tela);
        }

        [Fact]
        public void Detalhe_da_operacao()
        {
            var cpf = Investidores.Novo(ambiente, (27, 104, 1.0, new DateTime(2025, 6, 10)));
            var telefone = Entrar(cpf);

            var tela = telefone.Fazer("menu", "tap Consultas", "tap 5");
            Assert.Contains("== Detalhe Operação ==", tela);
            Assert.Contains("Número do protocolo", tela);
            Assert.Contains("NU INVEST CORRETORA DE VALORES S.A.", tela);
            Assert.Contains("10/06/2025", tela);
            Assert.Contains("[item] Tesouro IPCA+ | 2035 |", tela);
            // A quantity of 1.0 is shown with three decimals and a pt-BR comma.
            Assert.Contains("Quantidade | 1,000", tela);
        }

        [Fact]
        public void Pagar_com_pix_abre_o_pagtesouro()
        {
            // The investor starts with no purchases. The pending-payment purchase is added under
            // Trava so the list shows the "Pagar com PIX" action for it.
            var cpf = Investidores.Novo(ambiente);
            lock (ambiente.Backend.Trava)
                Investidores.Comprar(ambiente.Backend, cpf, 27, 104, 0.5, DateTime.Now, "Aguardando pagamento").PagamentoSituacao = "PENDENTE";
            var telefone = Entrar(cpf);

            var tela = telefone.Fazer("menu", "tap Consultas");
            Assert.Contains("Status | Aguardando pagamento", tela);
            tela = telefone.Fazer("tap Pagar com PIX");
            Assert.Contains("== WebViewPagTesouroPage ==", tela);
            // The payment page's web view must load a URL under the fixture's own server.
            Assert.Contains("[web] " + ambiente.Servidor + "/pagtesouro/pagamento/", tela);
        }

        [Fact]
        public void Detalhe_e_cancelamento_do_agendamento()
        {
            var cpf = Investidores.Novo(ambiente, (3, 101, 0.5, new DateTime(2025, 3, 10)));
            var ag = Agendar(cpf);
            var telefone = Entrar(cpf);

            // "tap 5" on the schedule list opens the detail of the single schedule.
            var tela = telefone.Fazer("menu", "tap Consultas", "tap AGENDAMENTOS", "tap 5");
            Assert.Contains("== Detalhe Agendamento ==", tela);
            Assert.Contains(ag.Numero.ToString(), tela);
            Assert.Contains("Situação: Ativo", tela);

            // Cancelling needs a "Sim" confirmation and an OK on the success alert. After that the
            // app returns to a reloaded Consulta list, and the backend object itself is marked
            // Cancelado.
            Assert.Contains("Deseja cancelar este agendamento?", telefone.Fazer("tap Cancelar agendamento"));
            Assert.Contains("Agendamento cancelado com sucesso.", telefone.Fazer("answer Sim"));
            tela = telefone.Fazer("answer OK");
            Assert.Contains("== Consulta ==", tela);
            Assert.DoesNotContain($"Nº do protocolo - {ag.Numero}", tela);
            Assert.True(ag.Cancelado);
            // The only schedule is gone: the reloaded list's alert is answered, so no phone is left waiting on it.
            Assert.Contains("A consulta não retornou nenhum agendamento.", tela);
            telefone.Fazer("answer OK");
        }

        [Fact]
        public void Taxas_semestrais_por_instituicao_ano_e_semestre()
        {
            // Two XP purchases in the first half of 2025 and one NU purchase in August 2024, so
            // both institutions hold bonds in the second half of 2025.
            var cpf = Investidores.Novo(ambiente, (3, 101, 0.5, new DateTime(2025, 3, 10)), (3, 104, 1.0, new DateTime(2025, 5, 2)), (27, 104, 2.0, new DateTime(2024, 8, 5)));
            var telefone = Entrar(cpf);

            // Without picking a semester, the first one of the current year.
            Assert.Equal(2, telefone.Fazer("menu", "tap Taxas Semestrais", "tap Aplicar").Split('\n').Count(l => l.Contains("[item]")));

            // Year and semester are picked explicitly, and Aplicar reloads the cards for that
            // period.
            var tela = telefone.Fazer("pick \"Selecione o ano\" 2025", "pick \"Selecione o semestre\" 2º semestre", "tap Aplicar");
            var cartoes = tela.Split('\n').Where(l => l.Contains("[item]")).ToList();
            // One card per institution, its bonds' fees added up.
            Assert.Equal(2, cartoes.Count);
            Assert.Contains(cartoes, c => c.Contains("XP INVESTIMENTOS CCTVM S/A | Taxa Instituição financeira | R$ 0,00 | Taxa da B3 |"));
            Assert.Contains(cartoes, c => c.Contains("NU INVEST CORRETORA DE VALORES S.A. | Taxa Instituição financeira | R$ 0,00 | Taxa da B3 |"));
            // Splitting on " | " puts the B3 fee at field 4 and the value two labels later at
            // field 6. With the institution fee at R$ 0,00, every card must show these two equal.
            Assert.All(cartoes, c => Assert.Equal(c.Split(" | ")[4], c.Split(" | ")[6]));
        }

        [Fact]
        public void Filtro_recusa_data_final_antes_da_inicial()
        {
            // Logs in with the default investor, since validation happens before any data matters.
            var telefone = new Telefone(ambiente);
            telefone.Entrar();

            var tela = telefone.Fazer("menu", "tap Consultas", "tap 1", "type \"Selecione a Data Inicial\" 01/01/2025", "type \"Selecione a Data Final\" 01/12/2024", "tap Aplicar");
            Assert.Contains("A data de fim do período deve ser maior que a data de início.", tela);
            // Answering the validation alert leaves the user on the filter page, not on the list.
            Assert.Contains("== Opções do Filtro ==", telefone.Fazer("answer OK"));
        }

        [Fact]
        public void Taxas_de_semestre_anterior_as_compras_nao_existem()
        {
            // The only purchase is in March 2025, so the second semester of 2024 has no fees.
            var telefone = Entrar(Investidores.Novo(ambiente, (3, 101, 0.5, new DateTime(2025, 3, 10))));

            var tela = telefone.Fazer("menu", "tap Taxas Semestrais", "pick \"Selecione o ano\" 2024", "pick \"Selecione o semestre\" 2º semestre", "tap Aplicar");
            // An alert replaces the cards and is answered so it isn't left open.
            Assert.Contains("** alerta", tela);
            Assert.DoesNotContain("[item]", tela);
            telefone.Fazer("answer OK");
        }
    }
}
