/*
 * Checks the logged-in home's monthly position per institution, a bond's analytical statement with
 * paging and purchase detail, and the evolution chart. Each test drives the phone through
 * Telefone.Fazer and compares what it shows with values read from the backend under its Trava
 * lock. The chart test reads the chart model from the current page's binding context on the
 * platform loop and compares it point by point with Funcionais.Curva for the same purchase. It
 * also switches the shared Dados.Parametro551 and restores it in finally, because every class in
 * the Ambiente collection uses the same backend.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Backend;
using Microcharts;
using PelviRen.Helpers;
using PhoneHost;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // The logged-in home, a bond's analytical statement and its evolution chart.
    [Collection("Ambiente")]
    public class ExtratoTests
    {
        readonly AmbienteFixture ambiente;

        public ExtratoTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        [Fact]
        public void Posicao_do_mes_por_instituicao_outro_mes_e_valores_escondidos()
        {
            var telefone = new Telefone(ambiente);

            // The default login's investor owns the XP Selic purchase that is looked up below.
            var tela = telefone.Entrar();
            Assert.Contains("== Meus Investimentos ==", tela);
            Assert.Contains("[item] XP INVESTIMENTOS CCTVM S/A | Tesouro Selic | 2029 | Valor líquido | R$", tela);
            Assert.Contains("NU INVEST CORRETORA DE VALORES S.A. | Tesouro IPCA+ | 2035", tela);
            // Prices are carried back from today's, so June's values are read off the screen, beside
            // what the seeded March purchase cost.
            string investido;
            lock (ambiente.Backend.Trava)
                investido = ambiente.Backend.Operacoes.First(o => o.Cpf == "52998224725" && o.Instituicao == 3 && o.Itens[0].Titulo == 101).Itens[0].Valor.ToString("N2", new CultureInfo("pt-BR"));

            tela = telefone.Fazer("tap Alterar mês", "pick Selecionar Ano 2025", "pick Selecionar Mês Junho", "tap Aplicar");
            Assert.Contains("Junho / 2025", tela);
            // In June 2025 the Selic bond (bought in March) is worth its purchase price and a little more.
            var junho = Regex.Match(tela, @"Tesouro Selic \| 2029 \| Valor líquido \| (R\$ [\d.,]+) \| Valor investido \| R\$ " + Regex.Escape(investido));
            Assert.True(junho.Success);
            var liquido = junho.Groups[1].Value;

            tela = telefone.Fazer("tap Ocultar valores");
            Assert.DoesNotContain(liquido, tela);
            // Hidden values are replaced by a fixed mask, so the captured net value must
            // disappear.
            Assert.Contains("Valor líquido | R$ •••••• | Valor investido | R$ ••••••", tela);
            System.Threading.Thread.Sleep(1000); // TDCommand ignores a second tap within a second
            Assert.Contains(liquido, telefone.Fazer("tap Mostrar valores"));
        }

        [Fact]
        public void Extrato_analitico_do_titulo_com_mais_10()
        {
            // Twelve weekly purchases of 0.1 from 05/01/2026, the last one on 23/03/2026.
            var compras = Enumerable.Range(0, 12).Select(i => (3, 101, 0.1, new DateTime(2026, 1, 5).AddDays(7 * i))).ToArray();
            var cpf = Investidores.Novo(ambiente, compras);
            var telefone = new Telefone(ambiente);
            telefone.Entrar(cpf, Investidores.Senha);

            var tela = telefone.Fazer("tap XP INVESTIMENTOS CCTVM S/A");
            Assert.Contains("== Extrato ==", tela);
            Assert.Contains("Posição em " + DateTime.Today.ToString("dd/MM/yyyy"), tela);
            // The first page lists 10 purchases and leaves out the 23/03/2026 one, which "+10
            // itens" then adds.
            Assert.Equal(10, Contar(tela, "Aplicação em "));
            Assert.DoesNotContain("Aplicação em 23/03/2026", tela);

            tela = telefone.Fazer("tap +10 itens");
            Assert.Equal(12, Contar(tela, "Aplicação em "));
            Assert.Contains("Aplicação em 23/03/2026", tela);

            tela = telefone.Fazer("tap Aplicação em 05/01/2026");
            // The purchase detail shows the 0.1 quantity with three decimals.
            Assert.Contains("Quantidade: 0,100", tela);
            Assert.Contains("Rentabilidade contratada: SELIC + 0,085%", tela);
        }

        [Theory]
        [InlineData("API")]
        [InlineData("LEGADO")]
        public void Grafico_de_evolucao_com_as_curvas_do_back_end(string parametro551)
        {
            // The current value is saved so finally can put it back for the other tests sharing
            // the backend.
            var anterior = ambiente.Backend.Dados.Parametro551;
            lock (ambiente.Backend.Trava)
                ambiente.Backend.Dados.Parametro551 = parametro551;
            try
            {
                var telefone = new Telefone(ambiente);
                telefone.Entrar(Investidores.Novo(ambiente, (3, 101, 0.5, new DateTime(2025, 3, 10))), Investidores.Senha);
                telefone.Fazer("tap XP INVESTIMENTOS CCTVM S/A", "tap Aplicação em 10/03/2025");

                var tela = telefone.Fazer("tap Ver gráfico");
                Assert.Contains("== Gráfico Evolução Título ==", tela);
                Assert.Contains("Preço Teórico (SELIC + 0,085%)", tela);

                // The chart's two lines are the back end's curve for this purchase: theoretical first, then real.
                var grafico = (ExtratoMultiLineChart)Plataforma.Laco.Executar(() => Tela.PaginaAtual().BindingContext.GetType()
                    .GetProperty("ModelGraficoEvolucaoTitulo").GetValue(Tela.PaginaAtual().BindingContext));
                var selic = ambiente.Backend.Titulo(101);
                // The expected curve comes from the same backend function, using this purchase's
                // quantity and date, today, and the bond's TaxaCompra.
                var curva = Funcionais.Curva(selic, 0.5, new DateTime(2025, 3, 10), DateTime.Today, selic.TaxaCompra);
                Assert.Equal(2, grafico.MultiLineEntrys.Count);
                Assert.Equal(curva.Select(c => (float)c.Teorico), grafico.MultiLineEntrys[0].Select(p => p.Value));
                Assert.Equal(curva.Select(c => (float)c.Real), grafico.MultiLineEntrys[1].Select(p => p.Value));
                // Each real point's label must parse back to its value within 2 decimal places.
                Assert.All(grafico.MultiLineEntrys[1], p => Assert.Equal(p.Value, float.Parse(p.ValueLabel), 2));
            }
            finally
            {
                lock (ambiente.Backend.Trava)
                    ambiente.Backend.Dados.Parametro551 = anterior;
            }
        }

        [Fact]
        public void Mes_antes_da_primeira_compra_nao_tem_posicao()
        {
            var telefone = new Telefone(ambiente);
            telefone.Entrar();

            // January 2024 has no position for the default investor, so the empty message shows
            // and no cards appear.
            var tela = telefone.Fazer("tap Alterar mês", "pick Selecionar Ano 2024", "pick Selecionar Mês Janeiro", "tap Aplicar");
            Assert.Contains("Janeiro / 2024", tela);
            Assert.Contains("Você não possui investimentos neste mês.", tela);
            Assert.DoesNotContain("[item]", tela);
        }

        /// <summary>
        /// Counts non-overlapping occurrences from how much text Replace removes. For example, two
        /// 5-character matches shorten the text by 10, and 10 / 5 = 2.
        /// </summary>
        static int Contar(string texto, string trecho) => (texto.Length - texto.Replace(trecho, "").Length) / trecho.Length;
    }
}
