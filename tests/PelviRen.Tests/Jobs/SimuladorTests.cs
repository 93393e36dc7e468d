/*
 * Drives the simulator and the advisor on the phone, mostly without logging in. It checks the
 * screens, the simulations and emails the back end recorded, and what Share printed.
 * NoPrimeiroTitulo follows the chosen-bond path to the amount question, while the advisor tests
 * walk the goal, term and aim answers to the suggested bonds. Back end lists are read under
 * Backend.Trava. One test adds a bond to Dados.Titulos for its own duration and removes it in
 * finally. The last tests check which application and simulation kinds each path sends, and that
 * refused amounts send no simulation.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // The simulator and the advisor, from the phone's screen.
    [Collection("Ambiente")]
    public class SimuladorTests
    {
        /// <summary>
        /// This fixture is shared with the other test classes in the "Ambiente" collection.
        /// </summary>
        readonly AmbienteFixture ambiente;

        public SimuladorTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        // From the menu to the first bond's amounts question, through the chooser.
        static Telefone NoPrimeiroTitulo(AmbienteFixture ambiente, string pergunta)
        {
            // Each call builds a new, logged-out Telefone, so two paths in one test never share
            // screen state.
            var telefone = new Telefone(ambiente);
            telefone.Fazer("menu", "tap Simulador", "tap Já escolhi meu título", "tap Simular", "tap " + pergunta);
            return telefone;
        }

        [Fact]
        public void Simular_um_investimento_mostra_o_resultado_e_o_comparativo()
        {
            var telefone = NoPrimeiroTitulo(ambiente, "Quanto quero investir hoje");

            // The digits 100000 read as R$ 1.000,00, the initial value. The result also compares
            // the bond with savings.
            telefone.Fazer("type R$0,00 100000", "tap Simular");
            Assert.Contains("Valor inicial investido", telefone.Tela);
            Assert.Contains("R$ 1.000,00", telefone.Tela);
            Assert.Contains("Valor líquido de resgate", telefone.Tela);
            Assert.Contains("Poupança |", telefone.Tela);

            Assert.Contains("== Simulação Detalhada ==", telefone.Fazer("tap Ver detalhes"));
            Assert.Contains("[item] CDB", telefone.Tela);
        }

        [Fact]
        public void Simular_um_resgate_pede_o_valor_unico_que_o_alcanca()
        {
            var telefone = NoPrimeiroTitulo(ambiente, "Quanto quero resgatar no futuro");

            // The target 1000000 reads as R$ 10.000,00. The single-application choice then shows
            // the value that reaches it.
            telefone.Fazer("type R$0,00 1000000", "tap Simular", "tap Quero fazer uma única aplicação");
            Assert.Contains("Valor inicial investido", telefone.Tela);

            Assert.Contains("R$ 10.000,00", telefone.Fazer("tap Ver detalhes"));
            Assert.Contains("Aplicação única (R$)", telefone.Tela);
        }

        [Fact]
        public void Alterar_as_premissas_recalcula_e_volta_ao_resultado()
        {
            var telefone = NoPrimeiroTitulo(ambiente, "Quanto quero investir hoje");
            // Keeps the whole result screen. After control 25 is set to 2500 and the result
            // recalculated, the screen must differ from this one.
            var antes = telefone.Fazer("type R$0,00 100000", "tap Simular");

            Assert.Contains("Expectativa Taxa SELIC", telefone.Fazer("tap Alterar parâmetros"));
            telefone.Fazer("type 25 2500", "tap Recalcular");

            Assert.Contains("Valor líquido de resgate", telefone.Tela);
            Assert.NotEqual(antes, telefone.Tela);
        }

        [Fact]
        public void Enviar_a_simulacao_por_email()
        {
            var telefone = NoPrimeiroTitulo(ambiente, "Quanto quero investir hoje");
            // Typing the e-mail into its field and tapping Enviar must both confirm on screen and
            // record the message in the back end.
            telefone.Fazer("type R$0,00 100000", "tap Simular", "tap Enviar por e-mail", "type E-mail investidor@exemplo.com");

            Assert.Contains("Email enviado com sucesso!", telefone.Fazer("tap Enviar"));
            // After OK, the e-mail prompt must be gone.
            Assert.DoesNotContain("Para qual e-mail", telefone.Fazer("answer OK"));
            lock (ambiente.Backend.Trava)
                Assert.Contains(ambiente.Backend.EmailsSimulacao, m => m.Email == "investidor@exemplo.com" && m.Texto.Contains("investido R$ 1.000,00"));
        }

        [Fact]
        public void Orientador_sugere_titulos_para_simular()
        {
            var telefone = new Telefone(ambiente);
            telefone.Fazer("menu", "tap Simulador", "tap Vamos começar?", "tap Aposentadoria");
            // Choosing Aposentadoria leads to the term question, which offers the 3 to 9 years
            // option.
            Assert.Contains("[toque] Entre 3 a 9 anos", telefone.Tela);

            // Taps here go by control number, not by label.
            telefone.Fazer("tap 6", "tap 5");
            Assert.Contains("O que encontramos para você:", telefone.Tela);
            Assert.Contains("Tesouro IPCA+ | 2035", telefone.Tela);

            Assert.Contains("Que tipo de simulação deseja fazer?", telefone.Fazer("tap Simular"));
        }

        [Fact]
        public void Orientador_pergunta_o_cupom_quando_ha_titulos_com_e_sem()
        {
            // A long IPCA+ bond without coupons beside the one with them, for as long as the test runs.
            var ipca2045 = new Backend.TituloDados
            {
                Cd = 109, Tipo = 10, TipoNome = "NTN-B Principal", Nome = "Tesouro IPCA+ 2045", Indexador = 22, Vencimento = new DateTime(2045, 5, 15),
                TaxaCompra = 6.9, TaxaVenda = 7.0, PrecoCompra = 1150.3, PrecoVenda = 1140.1, Minimo = 34.5, Isin = "BRSTNCNTB4E0"
            };
            // With IPCA+ bonds both with and without coupons available, the advisor asks how
            // payment should come. Removing the bond in finally keeps it from later tests.
            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.Titulos.Add(ipca2045);
            try
            {
                var telefone = new Telefone(ambiente);
                telefone.Fazer("menu", "tap Simulador", "tap Vamos começar?", "tap Aposentadoria", "tap 8", "tap 3");
                Assert.Contains("Como deseja receber a remuneração do seu investimento?", telefone.Tela);

                // Option 3 lists only the bond without coupons. Going back and choosing 5 lists
                // the one with them.
                Assert.Contains("Tesouro IPCA+ | 2045", telefone.Fazer("tap 3"));
                Assert.DoesNotContain("| 2040", telefone.Tela);
                Assert.Contains("Tesouro IPCA+ | com Juros Semestrais | 2040", telefone.Fazer("back", "tap 5"));

                // Investir from a suggestion opens the cart.
                Assert.Contains("== Carrinho ==", telefone.Fazer("tap Investir"));
            }
            finally
            {
                lock (ambiente.Backend.Trava)
                    ambiente.Backend.Dados.Titulos.Remove(ipca2045);
            }
        }

        [Fact]
        public void Orientador_numa_tela_sugere_titulos_e_compartilha()
        {
            var telefone = new Telefone(ambiente);
            telefone.Fazer("menu", "tap Simulador", "tap Responder tudo em uma tela", "pick 2 Aposentadoria", "pick 4 Entre 3 a 9 anos");
            telefone.Fazer("pick 6 Preservar poder de compra", "tap Ver resultado");
            Assert.Contains("Os títulos mais indicados para você são:", telefone.Tela);
            Assert.Contains("Tesouro IPCA+ | 2035", telefone.Tela);

            // Xamarin.Essentials' Share on the phone stand-in prints what it shares.
            var saida = new StringWriter();
            var console = Console.Out;
            Console.SetOut(saida);
            try { telefone.Fazer("tap Compartilhar"); }
            finally { Console.SetOut(console); }
            Assert.Contains("Descobri que o título Tesouro IPCA+ 2035 é o mais indicado", saida.ToString());

            Assert.Contains("Que tipo de simulação deseja fazer?", telefone.Fazer("tap Simular"));
        }

        [Fact]
        public void Escolha_entre_orientador_e_simulador_logado()
        {
            var telefone = new Telefone(ambiente);
            // A logged-in investor reaches the same choice page, and each option leads to its own
            // first question.
            telefone.Entrar();

            telefone.Fazer("menu", "tap Simulador");
            Assert.Contains("Olá! Quer descobrir o investimento ideal para você?", telefone.Tela);
            Assert.Contains("O que você quer conquistar com o seu investimento?", telefone.Fazer("tap Vamos começar?"));
            Assert.Contains("Qual é o seu sonho?", telefone.Fazer("back", "tap Responder tudo em uma tela"));
            Assert.Contains("Investimento mínimo", telefone.Fazer("back", "tap Já escolhi meu título"));
        }

        // Rules the jobs rest on.

        [Fact]
        public void Cada_caminho_de_respostas_envia_o_seu_tipo_de_simulacao()
        {
            (string, string) Ultima()
            {
                // Reads the latest recorded simulation under the lock. The pair it returns is its
                // application kind and simulation kind.
                lock (ambiente.Backend.Trava)
                {
                    var s = ambiente.Backend.Simulacoes.Last();
                    return (s.TipoAplicacao, s.TipoSimulacao);
                }
            }

            // Four paths give four pairs: typing a monthly amount in control 10 changes the first
            // value, and asking about redemption instead of investment changes the second.
            NoPrimeiroTitulo(ambiente, "Quanto quero investir hoje").Fazer("type R$0,00 100000", "tap Simular");
            Assert.Equal(("U", "A"), Ultima());
            NoPrimeiroTitulo(ambiente, "Quanto quero investir hoje").Fazer("type R$0,00 100000", "type 10 10000", "tap Simular");
            Assert.Equal(("A", "A"), Ultima());
            NoPrimeiroTitulo(ambiente, "Quanto quero resgatar no futuro").Fazer("type R$0,00 1000000", "tap Simular", "tap Quero fazer uma única aplicação");
            Assert.Equal(("U", "R"), Ultima());
            NoPrimeiroTitulo(ambiente, "Quanto quero resgatar no futuro").Fazer("type R$0,00 1000000", "tap Simular", "tap Quero investir mensalmente", "type R$0,00 3000", "tap Simular");
            Assert.Equal(("A", "R"), Ultima());
        }

        [Fact]
        public void Valor_do_resgate_e_obrigatorio_e_o_investimento_respeita_o_minimo()
        {
            int simulacoes;
            // Counts simulations first, so the empty redemption value can be shown to stop on the
            // phone without sending anything.
            lock (ambiente.Backend.Trava)
                simulacoes = ambiente.Backend.Simulacoes.Count;
            var resgate = NoPrimeiroTitulo(ambiente, "Quanto quero resgatar no futuro");
            Assert.Contains("O Valor do resgate é obrigatório.", resgate.Fazer("tap Simular"));
            resgate.Fazer("answer OK");
            lock (ambiente.Backend.Trava)
                Assert.Equal(simulacoes, ambiente.Backend.Simulacoes.Count);

            var telefone = NoPrimeiroTitulo(ambiente, "Quanto quero investir hoje");
            // The digits 2000 read as R$ 20,00, below the minimum. After OK, no result is shown.
            Assert.Contains("O valor mínimo para investir", telefone.Fazer("type R$0,00 2000", "tap Simular"));
            Assert.DoesNotContain("Valor líquido de resgate", telefone.Fazer("answer OK"));
        }
    }
}
