/*
 * Checks the entry page and the side menu on a new Telefone: its first screen and that the menu's
 * Sair brings the user back to it.
 */
using Xunit;

namespace PelviRen.Tests.Jobs
{
    // The start and the side menu, from the phone's screen.
    [Collection("Ambiente")]
    public class InicioTests
    {
        readonly AmbienteFixture ambiente;

        public InicioTests(AmbienteFixture ambiente) => this.ambiente = ambiente;

        [Fact]
        public void Inicio_mostra_a_pagina_de_entrada_no_menu()
        {
            var telefone = new Telefone(ambiente);

            Assert.Contains("== InicioNaoLogadoComTransicaoPage ==", telefone.Tela);
            Assert.Contains("[botão] Entrar com CPF", telefone.Tela);
            Assert.Contains("[botão] Entrar com GOV.BR", telefone.Tela);
        }

        [Fact]
        public void Menu_abre_cada_pagina_e_sair_volta_a_entrada()
        {
            var telefone = new Telefone(ambiente);

            // The menu command opens the side menu, and its items then appear in the screen text.
            Assert.Contains("-- menu (aberto) --", telefone.Fazer("menu"));
            Assert.Contains("[item] Simulador", telefone.Tela);
            Assert.DoesNotContain("InicioNaoLogadoComTransicaoPage", telefone.Fazer("tap Simulador"));
            // After leaving through Sair, the entry page is shown again.
            telefone.Fazer("menu", "tap Sair");
            Assert.Contains("== InicioNaoLogadoComTransicaoPage ==", telefone.Tela);
        }
    }
}
