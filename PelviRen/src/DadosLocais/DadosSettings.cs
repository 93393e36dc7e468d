/*
 * Persists app preferences and offline data through an ISettings key-value store, created lazily
 * as a SettingsWrapper and shared statically by all instances. Flags are stored as booleans, the
 * last user's CPF, app version and last quote update time as plain values, the investing cart as
 * one semicolon-joined string, and the offline market and title lists as JSON. Each cart or
 * title-list change reads the whole stored value, edits it in memory and writes it back.
 * LimparDados calls Clear and then removes or rewrites each key it knows by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PelviRen.Models;

namespace PelviRen.DadosLocais
{
    public class DadosSettings : IDadosSettings
    {
        /// <summary>
        /// Static, so every DadosSettings instance reads and writes the same store; it is created
        /// on the first access to Settings.
        /// </summary>
        private static ISettings _settings;

        private static ISettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = new SettingsWrapper();
                }
                return _settings;
            }
        }

        #region SettingsKey

        private const string settingMockLigado = "isMockLigado";
        private const string settingBiometriaLigada = "isBiometriaLigada";
        private const string settingValoresEscondidos = "isValoresEscondidos";
        private const string pushEnableForUser = "isPushEnableForUser";
        private const string settingCpfUltimoUsuario = "cpfUltimoUsuario";
        private const string settingDataHoraUltimaAtualizacaoCotacoes = "dataHoraUltimaAtualizacaoCotacoes";
        private const string settingVersaoApp = "versaoApp";
        private const string settingCarrinhoInvestir = "carrinhoInvestir";
        private const string settingMercadoOffline = "mercadoOffline";
        private const string settingListaTitulosOffline = "listaTitulosOffline";
        private const string JaPediuPermissao = "JaPediuPermissao";
        private const string PermissaoTrackKey = "_permissaoTrack";
        private const string JaPediuPermissaoTrackKey = "_permissaoTrackPedido";
        #endregion

        public bool IsMockLigado()
        {
            return Settings.GetValueOrDefault(settingMockLigado, false);
        }

        public void SalvarMockLigado(bool mockLigado)
        {
            Settings.AddOrUpdateValue(settingMockLigado, mockLigado);
        }


        public bool IsBiometriaLigada()
        {
            return Settings.GetValueOrDefault(settingBiometriaLigada, false);
        }

        public void SalvarUsarBiometria(bool biometriaLigada)
        {
            Settings.AddOrUpdateValue(settingBiometriaLigada, biometriaLigada);
        }

        public bool IsValoresEscondidos()
        {
            return Settings.GetValueOrDefault(settingValoresEscondidos, false);
        }

        public void SalvarValoresEscondidos(bool valorEscondido)
        {
            Settings.AddOrUpdateValue(settingValoresEscondidos, valorEscondido);
        }

        /// <summary>
        /// Unlike the other flags, push defaults to true, so a user who never saved a choice, or
        /// whose key was removed by RemoverPushConfig, counts as enabled.
        /// </summary>
        public bool IsPushEnableForUser()
        {
            return Settings.GetValueOrDefault(pushEnableForUser, true);
        }

        public void SavePushConfig(bool isPushEnableForUser)
        {
            Settings.AddOrUpdateValue(pushEnableForUser, isPushEnableForUser);
        }

        public string ObtemCpfUltimoUsuario()
        {
            return Settings.GetValueOrDefault(settingCpfUltimoUsuario, string.Empty);
        }

        /// <summary>
        /// What is stored is the output of RetirarCaracteresNaoNumericos, so ObtemCpfUltimoUsuario
        /// can return a different string than the one passed here; it returns an empty string when
        /// nothing is saved.
        /// </summary>
        public void SalvarCpfUltimoUsuario(string cpfUsuario)
        {
            Settings.AddOrUpdateValue(settingCpfUltimoUsuario, Utils.UtilFormatacao.RetirarCaracteresNaoNumericos(cpfUsuario));
        }

        /// <summary>
        /// Returns default(DateTime), which is DateTime.MinValue, when no time has been saved.
        /// </summary>
        public DateTime ObtemDataHoraUltimaAtualizacaoCotacoes()
        {
            return Settings.GetValueOrDefault(settingDataHoraUltimaAtualizacaoCotacoes, default(DateTime));
        }

        public void SalvarDataHoraUltimaAtualizacaoCotacoes(DateTime dataHoraUltimaAtualizacaoCotacoes)
        {
            Settings.AddOrUpdateValue(settingDataHoraUltimaAtualizacaoCotacoes, dataHoraUltimaAtualizacaoCotacoes);
        }

        public string ObtemVersaoApp()
        {
            return Settings.GetValueOrDefault(settingVersaoApp, string.Empty);
        }

        public void SalvarVersaoApp(string versaoApp)
        {
            Settings.AddOrUpdateValue(settingVersaoApp, versaoApp);
        }

        /// <summary>
        /// Codes are deduplicated before saving: with "A;B" stored, adding "B" writes "A;B" again
        /// and adding "C" writes "A;B;C".
        /// </summary>
        public void AdicionarTituloCarrinhoInvestir(string cdTitulo)
        {
            List<string> listaTitulos = ObtemTitulosCarrinhoInvestir();

            if (!listaTitulos.Contains(cdTitulo))
            {
                listaTitulos.Add(cdTitulo);
            }

            var carrinhoDefinitivoInvestir = string.Join(";", listaTitulos.ToArray());
            Settings.AddOrUpdateValue(settingCarrinhoInvestir, carrinhoDefinitivoInvestir);
        }

        /// <summary>
        /// List.Remove drops only the first occurrence; removing the last code joins an empty list
        /// into an empty string, which ObtemTitulosCarrinhoInvestir reads back as an empty list.
        /// </summary>
        public void RemoverTituloCarrinhoInvestir(string cdTitulo)
        {
            List<string> listaTitulos = ObtemTitulosCarrinhoInvestir();

            if (listaTitulos.Contains(cdTitulo))
            {
                listaTitulos.Remove(cdTitulo);
            }

            var carrinhoDefinitivoInvestir = string.Join(";", listaTitulos.ToArray());
            Settings.AddOrUpdateValue(settingCarrinhoInvestir, carrinhoDefinitivoInvestir);
        }

        public void LimparCarrinhoInvestir()
        {
            Settings.AddOrUpdateValue(settingCarrinhoInvestir, string.Empty);
        }

        /// <summary>
        /// An empty or missing value gives a new empty list instead of the one-element list holding
        /// an empty string that Split would produce.
        /// </summary>
        public List<string> ObtemTitulosCarrinhoInvestir()
        {
            var listaCodigosTitulos = Settings.GetValueOrDefault(settingCarrinhoInvestir, string.Empty);
            return string.IsNullOrEmpty(listaCodigosTitulos) ?
                new List<string>() : listaCodigosTitulos.Split(';').ToList();
        }

        public void SalvarMercadoOffline(Mercado mercado)
        {
            var jsonMercado = JsonConvert.SerializeObject(mercado);
            Settings.AddOrUpdateValue(settingMercadoOffline, jsonMercado);
        }

        /// <summary>
        /// Returns null when nothing or an empty string is stored, as after
        /// LimparInformacoesOffline.
        /// </summary>
        public Mercado ObterMercadoOffline()
        {
            Mercado mercado = null;
            var jsonMercado = Settings.GetValueOrDefault(settingMercadoOffline, string.Empty);
            if (!string.IsNullOrEmpty(jsonMercado))
            {
                mercado = (Mercado)JsonConvert.DeserializeObject(jsonMercado, typeof(Mercado));
            }
            return mercado;
        }

        /// <summary>
        /// Titles of every transaction and type share one JSON value. Stored entries matching the
        /// given transaction and type are removed, then the new list is appended. Example: stored
        /// codes 1 and 2 for transaction 1 with indexer X plus code 7 for transaction 2; saving [3]
        /// for transaction 1 and X removes 1 and 2, keeps 7 and adds 3.
        /// </summary>
        public void SalvarListaTitulosOffline(List<Titulo> listaTitulos, int cdTipoTransacao, int cdTipoTitulo)
        {
            var listaTodosOsTitulosSalvos = DeserializaListaTitulosSalvaAtual();
            var listaTitulosCorrentesTipoOperacaoETipoTituloSelecionado = FiltraTitulos(listaTodosOsTitulosSalvos, cdTipoTransacao, cdTipoTitulo);

            if (listaTitulosCorrentesTipoOperacaoETipoTituloSelecionado != null && listaTodosOsTitulosSalvos != null)
            {
                foreach (var tituloExcluir in listaTitulosCorrentesTipoOperacaoETipoTituloSelecionado)
                {
                    // Matches on Codigo and CdTipoTransacao and removes the first such entry for
                    // each filtered title; when FirstOrDefault finds nothing, Remove(null) just
                    // returns false.
                    listaTodosOsTitulosSalvos.Remove(listaTodosOsTitulosSalvos.FirstOrDefault(t => t.Codigo == tituloExcluir.Codigo && t.CdTipoTransacao == tituloExcluir.CdTipoTransacao));
                }
            }

            foreach (var titulo in listaTitulos)
            {
                // Stamping the transaction code, which also changes the caller's objects, is what
                // lets FiltraTitulos find these titles again by cdTipoTransacao.
                titulo.CdTipoTransacao = cdTipoTransacao;
                listaTodosOsTitulosSalvos.Add(titulo);
            }

            var jsonTitulos = JsonConvert.SerializeObject(listaTodosOsTitulosSalvos);
            Settings.AddOrUpdateValue(settingListaTitulosOffline, jsonTitulos);
        }

        public List<Titulo> ObterListaTitulosOffline(int cdTipoTransacao, int cdTipoTitulo)
        {
            var listaTodosOsTitulosSalvos = DeserializaListaTitulosSalvaAtual();
            return FiltraTitulos(listaTodosOsTitulosSalvos, cdTipoTransacao, cdTipoTitulo);
        }

        /// <summary>
        /// Never returns null: an absent or empty value, or JSON that deserializes to null, becomes
        /// an empty list, so callers can add to it directly.
        /// </summary>
        private List<Titulo> DeserializaListaTitulosSalvaAtual()
        {
            List<Titulo> listaTitulos = null;
            var jsonTitulos = Settings.GetValueOrDefault(settingListaTitulosOffline, string.Empty);
            if (!string.IsNullOrEmpty(jsonTitulos))
            {
                listaTitulos = (List<Titulo>)JsonConvert.DeserializeObject(jsonTitulos, typeof(List<Titulo>));
            }

            if (listaTitulos is null)
            {
                listaTitulos = new List<Titulo>();
            }

            return listaTitulos;
        }

        private List<Titulo> FiltraTitulos(IList<Titulo> listaAFiltrar, int cdTipoTransacao, int cdTipoTitulo)
        {
            if (cdTipoTitulo.Equals(Indexador.TODOS))  // TODOS OS TIPOS
            {
                return listaAFiltrar.Where(t => t.CdTipoTransacao == cdTipoTransacao).ToList();
            }
            else if (cdTipoTitulo.Equals(Indexador.TODOS_INFLACAO))
            {
                return listaAFiltrar.Where(t => t.CdTipoTransacao == cdTipoTransacao && (t.IndexadorTitulo.Codigo == Indexador.IGPM || t.IndexadorTitulo.Codigo == Indexador.IPCA)).ToList();
            }

            return listaAFiltrar.Where(t => t.CdTipoTransacao == cdTipoTransacao && t.IndexadorTitulo.Codigo == cdTipoTitulo).ToList();
        }

        /// <summary>
        /// Writes empty strings instead of removing the keys; both offline readers treat an empty
        /// value as no data.
        /// </summary>
        public void LimparInformacoesOffline()
        {
            Settings.AddOrUpdateValue(settingMercadoOffline, string.Empty);
            Settings.AddOrUpdateValue(settingListaTitulosOffline, string.Empty);
        }

        /// <summary>
        /// False until SetarPedidoDePermissoesFeito stores true.
        /// </summary>
        public bool JaPediuPermissoes()
        {
            return Settings.GetValueOrDefault(JaPediuPermissao, false);
        }

        public void SetarPedidoDePermissoesFeito()
        {
            Settings.AddOrUpdateValue(JaPediuPermissao, true);
        }

        public void SetarPedidoDePermissoesNaoFeito()
        {
            Settings.AddOrUpdateValue(JaPediuPermissao, false);
        }

        public bool TemPermissaoParaTrack()
        {
            return Settings.GetValueOrDefault(PermissaoTrackKey, false);
        }

        public void SetarPermissaoTrack(bool aceitou)
        {
            Settings.AddOrUpdateValue(PermissaoTrackKey, aceitou);
        }

        /// <summary>
        /// Separate from TemPermissaoParaTrack: this one records that tracking permission was
        /// requested, the other whether it was accepted; both default to false.
        /// </summary>
        public bool JaSolicitouPermissaoParaTrack()
        {
            return Settings.GetValueOrDefault(JaPediuPermissaoTrackKey, false);
        }

        public void RemoverPushConfig() =>
            Settings.Remove(pushEnableForUser);

        public void RemoverBiometria()
            => Settings.Remove(settingBiometriaLigada);

        public void RemoverCPFSalvo()
            => Settings.Remove(settingCpfUltimoUsuario);

        public void RemoverDataHoraUltimaAtualizacaoCotacoes()
                    => Settings.Remove(settingDataHoraUltimaAtualizacaoCotacoes);

        public void RemoverVersaoApp()
            => Settings.Remove(settingVersaoApp);

        public void RemoverPedidoDePermissoes()
            => Settings.Remove(JaPediuPermissao);

        public void RemoverPermissaoTrack()
            => Settings.Remove(PermissaoTrackKey);

        /// <summary>
        /// The parameter defaults to true, so a call without arguments marks the request as made;
        /// LimparDados passes false.
        /// </summary>
        public void SetarSolicitouPermissaoParaTrack(bool jaSolicitou = true)
            => Settings.AddOrUpdateValue(JaPediuPermissaoTrackKey, jaSolicitou);

        /// <summary>
        /// After Clear, each known key is also removed or overwritten one by one. The cart and
        /// offline keys end as empty strings, and both permission-request flags are written as
        /// false, so those keys exist afterwards. The mock and hidden-values flags are covered only
        /// by Clear.
        /// </summary>
        public void LimparDados()
        {
            Settings.Clear();

            RemoverBiometria();
            RemoverPushConfig();
            RemoverCPFSalvo();
            RemoverDataHoraUltimaAtualizacaoCotacoes();
            RemoverVersaoApp();
            LimparCarrinhoInvestir();
            LimparInformacoesOffline();
            RemoverPedidoDePermissoes();
            RemoverPermissaoTrack();
            SetarSolicitouPermissaoParaTrack(jaSolicitou: false);
            SetarPedidoDePermissoesNaoFeito();
        }
    }
}
