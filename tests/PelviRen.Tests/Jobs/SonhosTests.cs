/*
 * Tests the savings-goal screens on the phone, giving each test a new investor who holds two
 * bonds. Entrar creates that investor, can add a goal straight into the back end under its lock,
 * then logs in. It returns the Investidor so assertions can read Sonhos after the screens change
 * it. Numero reads the control number printed at the start of a screen line, so taps and picks can
 * target controls whose number depends on the layout. The tests cover listing, the empty page,
 * create, view, edit, delete and the checks that refuse a goal.
 */
using System;
using System.Linq;
using Backend;
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // Savings goals (Meus Sonhos): list, create, view, edit, delete.
    [Collection("Ambiente")]
    public class SonhosTests
    {
        /// <summary>
        /// This fixture is shared with the other test classes in the "Ambiente" collection.
        /// </summary>
        readonly AmbienteFixture ambiente;

        public SonhosTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        /// <summary>An investor with Selic 2029 and IPCA+ 2035 at XP and, if named, a goal with half of the Selic.</summary>
        (Telefone Telefone, Investidor Investidor) Entrar(string sonho = null)
        {
            // Each tuple after the fixture adds one holding to the new investor.
            var cpf = Investidores.Novo(ambiente, (3, 101, 0.5, new DateTime(2025, 3, 10)), (3, 104, 1.0, new DateTime(2025, 5, 2)));
            var e = ambiente.Backend;
            Investidor inv;
            lock (e.Trava)
            {
                inv = e.Investidor(cpf);
                // NovoSonho gives the goal its number. The goal allocates 50 percent of bond 101
                // toward a target of 20000.
                if (sonho != null)
                    inv.Sonhos.Add(new Sonho { Cd = e.NovoSonho(), Nome = sonho, Meta = 20000, Imagem = "casa", Titulos = { new AlocacaoSonho { Titulo = 101, Percentual = 50 } } });
            }
            var telefone = new Telefone(ambiente);
            telefone.Entrar(cpf, Investidores.Senha);
            return (telefone, inv);
        }

        /// <summary>The number of the n-th line (from 0) of the screen that contains the text.</summary>
        static int Numero(string tela, string texto, int n = 0)
            => int.Parse(tela.Split('\n').Where(l => l.Contains(texto)).ElementAt(n).Trim().Split('.')[0]);

        [Fact]
        public void Lista_os_sonhos_com_os_totais()
        {
            var (telefone, _) = Entrar("Casa própria");

            var tela = telefone.Fazer("menu", "tap Meus Sonhos");
            Assert.Contains("== Meus Sonhos ==", tela);
            Assert.Contains("Meta total", tela);
            Assert.Contains("R$ 20.000,00", tela);
            Assert.Contains("[item] Casa própria | Atingido*: | R$ ", tela);
            Assert.Contains("| Meta: | R$ 20.000,00", tela);
        }

        [Fact]
        public void Sem_sonhos_abre_a_pagina_vazia()
        {
            var (telefone, _) = Entrar();

            var tela = telefone.Fazer("menu", "tap Meus Sonhos");
            Assert.Contains("Nenhum sonho cadastrado.", tela);
            Assert.Contains("== Cadastrar Sonho ==", telefone.Fazer("tap 1"));
        }

        [Fact]
        public void Cria_um_sonho()
        {
            var (telefone, inv) = Entrar();

            // Control 1 on the list opens the new-goal form. The typed 500000 shows as 5.000,00.
            var tela = telefone.Fazer("menu", "tap Meus Sonhos", "tap 1", "pick \"Selecione seu sonho\" Casa", "type \"Meta do sonho\" 500000");
            Assert.Contains("[campo] Nome do sonho: \"Casa\"", tela);
            Assert.Contains("[campo] Meta do sonho (R$): \"5.000,00\"", tela);
            // Adicionar links the investor's bond. The slider found by Numero then sets its share
            // to 40 percent.
            tela = telefone.Fazer("tap " + Numero(tela, "[botão] Adicionar"));
            tela = telefone.Fazer("pick " + Numero(tela, "[controle deslizante]") + " 40");
            Assert.Contains("Porcentagem alocada | 40,00%", tela);

            tela = telefone.Fazer("tap Salvar");
            Assert.Contains("== Meus Sonhos ==", tela);
            Assert.Contains("[item] Casa | Atingido*: | R$ ", tela);
            var sonho = Assert.Single(inv.Sonhos);
            Assert.Equal(5000, sonho.Meta);
            Assert.Equal(101, Assert.Single(sonho.Titulos).Titulo);
            Assert.Equal(40, sonho.Titulos[0].Percentual);
        }

        [Fact]
        public void Ve_um_sonho()
        {
            var (telefone, _) = Entrar("Casa própria");

            var tela = telefone.Fazer("menu", "tap Meus Sonhos");
            tela = telefone.Fazer("tap " + Numero(tela, "[toque] Casa própria"));
            Assert.Contains("== Meu Sonho ==", tela);
            Assert.Contains("Casa própria", tela);
            Assert.Contains("Título(s) Vinculado(s)", tela);
            Assert.Contains("[item] Tesouro Selic | 2029 | Valor Líquido | R$ ", tela);
            Assert.Contains("Percentual alocado aprox.: | 50%", tela);
        }

        [Fact]
        public void Edita_um_sonho()
        {
            var (telefone, inv) = Entrar("Casa própria");

            var tela = telefone.Fazer("menu", "tap Meus Sonhos");
            tela = telefone.Fazer("tap " + Numero(tela, "[toque] Casa própria"), "tap Editar");
            Assert.Contains("[campo] Meta do sonho (R$): \"20.000,00\"", tela);
            // The new target 3000000 reads as R$ 30.000,00, and the slider moves the share from 50
            // to 80 percent.
            tela = telefone.Fazer("type \"Nome do sonho\" Casa na praia", "type \"Meta do sonho\" 3000000");
            tela = telefone.Fazer("pick " + Numero(tela, "[controle deslizante]") + " 80", "tap Salvar");

            Assert.Contains("== Meu Sonho ==", tela);
            Assert.Contains("Casa na praia", tela);
            Assert.Contains("R$ 30.000,00", tela);
            Assert.Contains("Percentual alocado aprox.: | 80%", tela);
            var sonho = Assert.Single(inv.Sonhos);
            Assert.Equal(("Casa na praia", 30000.0, 80.0), (sonho.Nome, sonho.Meta, sonho.Titulos[0].Percentual));
        }

        [Fact]
        public void Exclui_um_sonho_depois_de_confirmar()
        {
            var (telefone, inv) = Entrar("Casa própria");

            var tela = telefone.Fazer("menu", "tap Meus Sonhos");
            // Excluir asks for confirmation first. Sim deletes the goal and returns to the empty
            // list.
            tela = telefone.Fazer("tap " + Numero(tela, "[toque] Casa própria"), "tap Excluir");
            Assert.Contains("Confirma a exclusão do sonho?", tela);

            tela = telefone.Fazer("answer Sim");
            Assert.Contains("Nenhum sonho cadastrado.", tela);
            Assert.Empty(inv.Sonhos);
        }

        [Fact]
        public void Sonho_sem_titulo_e_recusado()
        {
            var (telefone, inv) = Entrar();

            // Saving with no bond linked is refused, and no goal is stored.
            var tela = telefone.Fazer("menu", "tap Meus Sonhos", "tap 1", "pick \"Selecione seu sonho\" Casa", "type \"Meta do sonho\" 500000", "tap Salvar");
            Assert.Contains("Escolha no mínimo um título para o sonho.", tela);
            telefone.Fazer("answer OK");
            Assert.Empty(inv.Sonhos);
        }

        [Fact]
        public void Percentual_do_titulo_e_limitado_a_meta()
        {
            var (telefone, _) = Entrar();

            // A target of 100000 reads as R$ 1.000,00.
            var tela = telefone.Fazer("menu", "tap Meus Sonhos", "tap 1", "pick \"Selecione seu sonho\" Casa", "type \"Meta do sonho\" 100000");
            tela = telefone.Fazer("tap " + Numero(tela, "[botão] Adicionar"));
            tela = telefone.Fazer("pick " + Numero(tela, "[controle deslizante]") + " 50");

            // Half of the Selic is worth more than the R$ 1.000,00 target: the share is cut to the target.
            Assert.Contains("Valor aproximado | R$ 1.000,00", tela);
            Assert.DoesNotContain("Porcentagem alocada | 50,00%", tela);
            Assert.Contains("Total Líquido:\n", tela);
        }

        [Fact]
        public void Parte_do_titulo_ja_destinada_a_outro_sonho_e_recusada()
        {
            var (telefone, inv) = Entrar("Casa própria");

            // The existing goal already takes 50 percent of the Selic, so 80 percent more would
            // reach 130. The save is refused, and the message names the 50 percent already
            // allocated.
            var tela = telefone.Fazer("menu", "tap Meus Sonhos", "tap 1", "pick \"Selecione seu sonho\" Férias", "type \"Meta do sonho\" 5000000");
            tela = telefone.Fazer("tap " + Numero(tela, "[botão] Adicionar"));
            tela = telefone.Fazer("pick " + Numero(tela, "[controle deslizante]") + " 80", "tap Salvar");

            Assert.Contains("já tem 50% destinado a outros objetivos", tela);
            telefone.Fazer("answer OK");
            // Only the first goal stays stored.
            Assert.Single(inv.Sonhos);
        }
    }
}
