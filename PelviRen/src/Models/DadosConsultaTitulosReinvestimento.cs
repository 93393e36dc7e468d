/*
 * Reinvestment entry pairing the source bond with the bond it is reapplied into, with percentage,
 * date, status and protocol. It also has computed flags and display strings that are left out of
 * serialization.
 */
using Newtonsoft.Json;
using System;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class DadosConsultaTitulosReinvestimento
    {
        [JsonProperty("TrsrBd")]
        public Titulo Titulo { get; set; }
      
        [JsonProperty("TrsrBdRinvstmt")]
        public Titulo TituloReaplicacao { get; set; }

        [JsonProperty("tpDesc")]
        public string DescricaoTipoReinvestimento { get; set; }

        [JsonProperty("pctg")]
        public double PercentualReinvestimento { get; set; }
      
        [JsonProperty("dt")]
        public DateTime DataReaplicacao { get; set; }
      
        [JsonProperty("sts")]
        public string Situacao { get; set; }
      
        [JsonProperty("stsDesc")]
        public string DetalheSituacao { get; set; }
      
        [JsonProperty("OprnPrtcol")]
        public Operacao Operacao { get; set; }

        /// <summary>
        /// The reason link is shown only when some status detail text exists.
        /// </summary>
        [JsonIgnore]
        public bool IsExibeLinkMotivoSituacao => !string.IsNullOrEmpty(DetalheSituacao);

        /// <summary>
        /// True only when an operation exists and its protocol number is positive. A null Operacao
        /// makes the lifted comparison evaluate to false.
        /// </summary>
        [JsonIgnore]
        public bool IsExibeBotaoVerOperacao => Operacao?.NumeroProtocolo > 0;

        [JsonIgnore]
        public string PercentualReinvestimentoFormatado => UtilFormatacao.FormataNumeroComPercentual(PercentualReinvestimento);

        [JsonIgnore]
        public string DataReaplicacaoFormatada => UtilData.FormataDataDDMMYYYYSeparadorBarra(DataReaplicacao);
    }
}
