/*
 * Contract for app-level settings and cached data: push, mock and biometric switches, a
 * hidden-values flag, the last user's CPF, the last quote update time, the app version, an invest
 * cart of string title codes, offline market and title lists, permission and tracking flags, and
 * two separate clear calls.
 */
using System;
using System.Collections.Generic;
using PelviRen.Models;

namespace PelviRen.DadosLocais
{
    public interface IDadosSettings
    {
        bool IsPushEnableForUser();

        void SavePushConfig(bool isPushEnableForUser);

        bool IsMockLigado();

        void SalvarMockLigado(bool mockLigado);

        bool IsBiometriaLigada();

        void SalvarUsarBiometria(bool biometriaLigada);

        bool IsValoresEscondidos();

        void SalvarValoresEscondidos(bool valorEscondido);

        string ObtemCpfUltimoUsuario();

        void SalvarCpfUltimoUsuario(string cpfUsuario);

        DateTime ObtemDataHoraUltimaAtualizacaoCotacoes();

        void SalvarDataHoraUltimaAtualizacaoCotacoes(DateTime dataHoraUltimaAtualizacaoCotacoes);

        string ObtemVersaoApp();

        void SalvarVersaoApp(string versaoApp);

        void AdicionarTituloCarrinhoInvestir(string cdTitulo);

        void RemoverTituloCarrinhoInvestir(string cdTitulo);

        void LimparCarrinhoInvestir();

        List<string> ObtemTitulosCarrinhoInvestir();

        void LimparInformacoesOffline();

        Mercado ObterMercadoOffline();

        void SalvarMercadoOffline(Mercado mercado);

        /// <summary>
        /// Reading and saving the offline title lists both take the same two int codes.
        /// EnumTipoTransacao (1 Investimento, 2 Resgate) and EnumTipoTitulo are ints and can be
        /// cast to these parameters.
        /// </summary>
        List<Titulo> ObterListaTitulosOffline(int cdTipoTransacao, int cdTipoTitulo);

        void SalvarListaTitulosOffline(List<Titulo> listaTitulos, int cdTipoTransacao, int cdTipoTitulo);

        bool JaPediuPermissoes();

        void SetarPedidoDePermissoesFeito();

        void SetarPedidoDePermissoesNaoFeito();

        bool TemPermissaoParaTrack();

        void SetarPermissaoTrack(bool aceitou);

        bool JaSolicitouPermissaoParaTrack();

        /// <summary>
        /// jaSolicitou defaults to true, so a bare call sets the flag; pass false to reset it.
        /// </summary>
        void SetarSolicitouPermissaoParaTrack(bool jaSolicitou = true);

        void LimparDados();
    }
}
