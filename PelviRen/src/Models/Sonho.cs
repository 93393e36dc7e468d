using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Objetivo conquistado pelo Investidor para se ter algo que o faça ter uma vida mais agradável.
    /// </summary>
    public class Sonho
    {
        /// <summary>
        /// Nomes dos sonhos padrão do DrataDex.
        /// </summary>
        public const string NOME_SONHO_PADRAO_Aposentadoria = "Aposentadoria";
        /// <summary>
        /// The default dream names; comparisons against "nm" are exact, accents included.
        /// </summary>
        public const string NOME_SONHO_PADRAO_Casa = "Casa";
        public const string NOME_SONHO_PADRAO_Estudos = "Estudos";
        public const string NOME_SONHO_PADRAO_Automovel = "Automóvel";
        public const string NOME_SONHO_PADRAO_Reserva_de_emergencia = "Reserva de emergência";
        public const string NOME_SONHO_PADRAO_Ferias = "Férias";
        /// <summary>
        /// "Outro" is a catch-all for a dream that fits none of the default names.
        /// </summary>
        public const string NOME_SONHO_PADRAO_Outro = "Outro";

        /// <summary>
        /// Código para obter o Sonho.
        /// </summary>
        [JsonProperty("cd")]
        public long Codigo { get; set; }

        /// <summary>
        /// Descrição do Sonho.
        /// </summary>
        [JsonProperty("nm")]
        public string Nome { get; set; }

        /// <summary>
        /// Percentual de quanto já acumulou do valor da meta.
        /// </summary>
        [JsonProperty("goalRchdPctg")]
        public double PercentualAtingido { get; set; }
        
        /// <summary>
        /// Séries de títulos vinculada ao Sonho.
        /// </summary>
        [JsonProperty("DreamTrsrBdList")]
        public List<TituloParaSonho> ListaTitulosVinculados { get; set; }

        /// <summary>
        /// Valor financeiro da Meta que se quer atingir.
        /// </summary>
        [JsonProperty("goalFinAmt")]
        public double MetaAtingir { get; set; }

        /// <summary>
        /// Valor total alocado atual.
        /// </summary>
        [JsonProperty("invdAmt")]
        public double TotalInvestidoAtual { get; set; }

        /// <summary>
        /// Descrição com o endereço da imagem.
        /// </summary>
        [JsonProperty("img")]
        public string ImagemSonho { get; set; }

        /// <summary>
        /// Percentual atingido formatado.
        /// </summary>
        [JsonIgnore]
        public string PercentualAtingidoFormatado =>
            UtilFormatacao.FormataNumeroComPercentualSomenteUmaCasa(System.Math.Round(this.PercentualAtingido, 1));

        /// <summary>
        /// Percentual atingido formatado que é calculado na tela do Sonho.
        /// </summary>
        [JsonIgnore]
        public string PercentualAtingidoCalculadoFormatado { get; set; }

        /// <summary>
        /// Meta a ser Atingida formatada.
        /// </summary>
        [JsonIgnore]
        public string MetaAtingirFormatada => UtilFormatacao.FormataNumeroComMoeda(MetaAtingir, 2);

        /// <summary>
        /// Total já investido formatado.
        /// </summary>
        [JsonIgnore]
        public string TotalInvestidoAtualFormatado => UtilFormatacao.FormataNumeroComMoeda(TotalInvestidoAtual, 2);

        /// <summary>
        /// Se o percentual chegou a 100% retorna verdaderio.
        /// </summary>
        [JsonIgnore]
        public bool SonhoAtingido { get; set; }

        /// <summary>
        /// Decimal do valor do progresso.
        /// </summary>
        [JsonIgnore]
        public double ProgressoMeta => TotalInvestidoAtual / MetaAtingir;
    }
}
