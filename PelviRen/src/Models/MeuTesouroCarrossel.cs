using System.Collections.Generic;
using Microcharts;
using PelviRen.Commando;

namespace PelviRen.Models
{
    /// <summary>
    /// Modelo do Carrossel da tela de Meu Tesouro.
    /// </summary>
    public class MeuTesouroCarrossel
    {
        /// <summary>
        /// Titulo que será usado para chamar os métodos de traduções
        /// </summary>
        public string TituloCard { get; set; }

        /// <summary>
        /// Valor da variavel utilizado pelo gráfico.
        /// </summary>
        public double Valor { get; set; }

        /// <summary>
        /// Valor que aparece no Card princial.
        /// </summary>
        public string ValorFormatado => this.Valor.ToString("N2") ?? "";

        /// <summary>
        /// Comando que abre a tela de extrato.
        /// </summary>
        public TDCommand ExtratoCommand { get; private set; }

        /// <summary>
        /// Lista do Posicao Consolidada do Investidor.
        /// </summary>
        public List<Posicao> Posicoes { get; set; }

        /// <summary>
        /// Gráfico corespondente a posição atual do cliente no carrossel caso algum seja selecionado
        /// </summary>
        public Chart GraficoPosicao { get; set; }

        /// <summary>
        /// Construtor
        /// </summary>
        public MeuTesouroCarrossel(TDCommand extratoCommand)
        {
            // Starts with an empty list so the screen can bind to it before any position is
            // loaded.
            this.Posicoes = new List<Posicao>();
            // The command is supplied by the caller and can only be set here.
            this.ExtratoCommand = extratoCommand;
        }
    }
}
