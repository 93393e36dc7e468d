/*
 * Contract for per-session state of the logged-in user: the authentication token, session start
 * and end, the user record and name, pending invest and schedule amounts per title, the redeem
 * cart, and the last-used menu item, login method, query filter and simulation data. The lists and
 * last-used values each have their own clear method, except the last menu item.
 */
using System.Collections.Generic;
using PelviRen.Models;

namespace PelviRen.DadosLocais
{
    public interface IDadosSessao
    {
        string ObterTokenAutenticacaoCorrente();
        void SalvarTokenAutenticacaoCorrente(string tokenAutenticacao);

        void InicializarSessao(Usuario usuario);

        void FinalizarSessao();

        bool IsLogado();

        Usuario ObterUsuarioLogado();

        void AtualizarNomeUsuarioLogado(string nome);

        /// <summary>
        /// Invest amounts are keyed by an int title code, while the schedule methods below take
        /// string codes, so callers must pass the matching type.
        /// </summary>
        void AtualizarTituloEValorParaInvestir(int codigoTitulo, string valorInvestir);

        string ObterValorInvestirParaTitulo(int codigoTitulo);

        void RemoverTituloEValorParaInvestir(int codigoTitulo);

        void LimparListaTituloEValorParaInvestir();

        void AtualizarTituloEValorParaAgendar(string codigoTitulo, string valorInvestir);

        string ObterValorAgendarParaTitulo(string codigoTitulo);

        void RemoverTituloEValorParaAgendar(string codigoTitulo);

        void LimparListaTituloEValorParaAgendar();

        /// <summary>
        /// The redeem cart stores whole TituloDisponivel objects, whereas the invest cart in
        /// IDadosSettings stores string title codes.
        /// </summary>
        void AdicionarTituloCarrinhoResgatar(TituloDisponivel tituloDisponivel);

        void RemoverTituloCarrinhoResgatar(TituloDisponivel tituloDisponivelRemover);

        void LimparCarrinhoResgatar();

        List<TituloDisponivel> ObtemTitulosCarrinhoResgatar();

        void SalvarUltimaOpcaoSelecionadaMenu(ItemMenu itemMenu);

        ItemMenu ObterUltimaOpcaoSelecionadaMenu();

        void SalvarUltimaFormaDeLogin(string id);

        void LimparUltimaFormaDeLogin();

        string ObterUltimaFormaDeLogin();

        void SalvarUltimoFiltroConsulta(FiltroConsulta filtro);

        void LimparUltimoFiltroConsulta();

        FiltroConsulta ObterUtimoFiltroConsulta();

        void SalvarUltimosDadosSimulacao(DadosSessaoSimulacao dados);

        void LimparUltimosDadosSimulacao();

        DadosSessaoSimulacao ObterUltimosDadosSimulacao();
    }
}
