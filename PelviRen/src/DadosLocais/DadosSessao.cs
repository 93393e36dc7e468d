/*
 * Holds in-memory state for the current app session: the authentication token, the logged-in user,
 * two maps of per-title amounts, a redemption cart, and the last menu choice, login form, query
 * filter and simulation data. Nothing is persisted; every value lives only as long as this
 * instance. Both InicializarSessao and FinalizarSessao empty the cart, and FinalizarSessao also
 * drops the user and token. The amount maps, menu choice, login form, filter and simulation change
 * only through their own methods.
 */
using System.Collections.Generic;
using System.Linq;
using PelviRen.Models;

namespace PelviRen.DadosLocais
{
    public class DadosSessao : IDadosSessao
    {
        /// <summary>
        /// Set independently of the user: InicializarSessao leaves it as is, so only
        /// FinalizarSessao or a new save replaces it.
        /// </summary>
        private string TokenAutenticacaoCorrente { get; set; }

        public string ObterTokenAutenticacaoCorrente()
        {
            return TokenAutenticacaoCorrente;
        }

        public void SalvarTokenAutenticacaoCorrente(string tokenAutenticacao)
        {
            TokenAutenticacaoCorrente = tokenAutenticacao;
        }

        /// <summary>
        /// The cart is emptied before the user is stored so items from a previous session do not
        /// carry over; the amount maps are not touched.
        /// </summary>
        public void InicializarSessao(Usuario usuario)
        {
            LimparCarrinhoResgatar();
            UsuarioLogado = usuario;
        }

        public void FinalizarSessao()
        {
            LimparCarrinhoResgatar();
            UsuarioLogado = null;
            TokenAutenticacaoCorrente = null;
        }

        /// <summary>
        /// Changes Nome on the stored Usuario object itself, so a reference already returned by
        /// ObterUsuarioLogado shows the new name; with no user stored it does nothing.
        /// </summary>
        public void AtualizarNomeUsuarioLogado(string nome)
        {
            if (UsuarioLogado is null)
            {
                return;
            }

            UsuarioLogado.Nome = nome;
        }

        private Usuario UsuarioLogado { get; set; }
        /// <summary>
        /// Login state depends only on a stored user object; the token is not checked.
        /// </summary>
        public bool IsLogado()
        {
            return UsuarioLogado != null;
        }

        public Usuario ObterUsuarioLogado()
        {
            return UsuarioLogado;
        }

        private Dictionary<int, string> DictionaryCodigoTituloValorParaInvestir { get; set; } = new Dictionary<int, string>();

        /// <summary>
        /// Upsert keyed by title code: saving 5 with "100" and then 5 with "200" leaves one entry,
        /// and ObterValorInvestirParaTitulo(5) returns "200".
        /// </summary>
        public void AtualizarTituloEValorParaInvestir(int codigoTitulo, string valorInvestir)
        {
            if (DictionaryCodigoTituloValorParaInvestir.ContainsKey(codigoTitulo))
            {
                DictionaryCodigoTituloValorParaInvestir[codigoTitulo] = valorInvestir;
            }
            else
            {
                DictionaryCodigoTituloValorParaInvestir.Add(codigoTitulo, valorInvestir);
            }
        }

        /// <summary>
        /// A missing code gives an empty string rather than null or an exception.
        /// </summary>
        public string ObterValorInvestirParaTitulo(int codigoTitulo)
        {
            if (DictionaryCodigoTituloValorParaInvestir.ContainsKey(codigoTitulo))
            {
                return DictionaryCodigoTituloValorParaInvestir[codigoTitulo];
            }
            else
            {
                return string.Empty;
            }
        }

        public void RemoverTituloEValorParaInvestir(int codigoTitulo)
        {
            if (DictionaryCodigoTituloValorParaInvestir.ContainsKey(codigoTitulo))
            {
                DictionaryCodigoTituloValorParaInvestir.Remove(codigoTitulo);
            }
        }

        public void LimparListaTituloEValorParaInvestir()
        {
            DictionaryCodigoTituloValorParaInvestir?.Clear();
        }

        /// <summary>
        /// Same upsert and lookup rules as the investing map, but keyed by a string code and kept
        /// apart, so one title can hold different amounts in each map.
        /// </summary>
        private Dictionary<string, string> DictionaryCodigoTituloValorParaAgendar { get; set; } = new Dictionary<string, string>();

        public void AtualizarTituloEValorParaAgendar(string codigoTitulo, string valorInvestir)
        {
            if (DictionaryCodigoTituloValorParaAgendar.ContainsKey(codigoTitulo))
            {
                DictionaryCodigoTituloValorParaAgendar[codigoTitulo] = valorInvestir;
            }
            else
            {
                DictionaryCodigoTituloValorParaAgendar.Add(codigoTitulo, valorInvestir);
            }
        }

        public string ObterValorAgendarParaTitulo(string codigoTitulo)
        {
            if (DictionaryCodigoTituloValorParaAgendar.ContainsKey(codigoTitulo))
            {
                return DictionaryCodigoTituloValorParaAgendar[codigoTitulo];
            }
            else
            {
                return string.Empty;
            }
        }

        public void RemoverTituloEValorParaAgendar(string codigoTitulo)
        {
            if (DictionaryCodigoTituloValorParaAgendar.ContainsKey(codigoTitulo))
            {
                DictionaryCodigoTituloValorParaAgendar.Remove(codigoTitulo);
            }
        }

        public void LimparListaTituloEValorParaAgendar()
        {
            DictionaryCodigoTituloValorParaAgendar?.Clear();
        }

        /// <summary>
        /// Stays null until the first add; ObtemTitulosCarrinhoResgatar hands out a fresh empty
        /// list meanwhile without storing it.
        /// </summary>
        private List<TituloDisponivel> ListaItensCarrinho;

        /// <summary>
        /// Reassigning the field from ObtemTitulosCarrinhoResgatar is what creates the list on
        /// first use. There is no duplicate check, so adding the same title twice keeps two
        /// entries.
        /// </summary>
        public void AdicionarTituloCarrinhoResgatar(TituloDisponivel tituloDisponivel)
        {
            ListaItensCarrinho = ObtemTitulosCarrinhoResgatar();
            ListaItensCarrinho.Add(tituloDisponivel);
        }

        public void RemoverTituloCarrinhoResgatar(TituloDisponivel tituloDisponivelRemover)
        {
            ListaItensCarrinho = ObtemTitulosCarrinhoResgatar();
            // Matches on Titulo.Codigo rather than object identity and removes only the first
            // match; an absent code leaves the cart unchanged.
            TituloDisponivel tituloDisponivel = ListaItensCarrinho.FirstOrDefault(t => t.Titulo.Codigo == tituloDisponivelRemover.Titulo.Codigo);
            if (tituloDisponivel != null)
            {
                ListaItensCarrinho.Remove(tituloDisponivel);
            }
        }

        public void LimparCarrinhoResgatar()
        {
            ListaItensCarrinho?.Clear();
        }

        /// <summary>
        /// Once the list exists, this returns the stored list itself, so callers that modify the
        /// result change the cart; before that, changes to the returned empty list are lost.
        /// </summary>
        public List<TituloDisponivel> ObtemTitulosCarrinhoResgatar()
        {
            if (ListaItensCarrinho == null)
            {
                return new List<TituloDisponivel>();
            }

            return ListaItensCarrinho;
        }

        private ItemMenu UltimaOpcaoSelecionadaMenu { get; set; }

        public void SalvarUltimaOpcaoSelecionadaMenu(ItemMenu itemMenu)
        {
            UltimaOpcaoSelecionadaMenu = itemMenu;
        }

        public ItemMenu ObterUltimaOpcaoSelecionadaMenu()
        {
            return UltimaOpcaoSelecionadaMenu;
        }

        /// <summary>
        /// Holds whatever id the caller passes; FinalizarSessao does not reset it.
        /// </summary>
        private string FormaDeLogin { get; set; }

        public void SalvarUltimaFormaDeLogin(string id)
        {
            FormaDeLogin = id;
        }

        public string ObterUltimaFormaDeLogin()
        {
            return FormaDeLogin;
        }

        public void LimparUltimaFormaDeLogin()
        {
            FormaDeLogin = null;
        }

        private FiltroConsulta UltimoFiltroConsulta { get; set; }

        public void SalvarUltimoFiltroConsulta(FiltroConsulta filtro)
        {
            UltimoFiltroConsulta = filtro;
        }

        public FiltroConsulta ObterUtimoFiltroConsulta()
        {
            return UltimoFiltroConsulta;
        }

        public void LimparUltimoFiltroConsulta()
        {
            UltimoFiltroConsulta = null;
        }

        private DadosSessaoSimulacao UltimosDadosSimulacao { get; set; }

        public void SalvarUltimosDadosSimulacao(DadosSessaoSimulacao dados)
        {
            UltimosDadosSimulacao = dados;
        }

        public DadosSessaoSimulacao ObterUltimosDadosSimulacao()
        {
            return UltimosDadosSimulacao;
        }

        public void LimparUltimosDadosSimulacao()
        {
            UltimosDadosSimulacao = null;
        }
    }
}
