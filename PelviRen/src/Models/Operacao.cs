using System;
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Modelo com os dados do extrato.
    /// </summary>
    public class Operacao
    {
        /// <summary>
        /// NumeroProtocolo da operação.
        /// </summary>
        [JsonProperty("prtcolNb")]
        public int NumeroProtocolo { get; set; }

        /// <summary>
        /// Status da operação.
        /// </summary>
        [JsonProperty("sts")]
        public string Status { get; set; }

        /// <summary>
        /// Data em que a operação foi realizada.
        /// </summary>
        [JsonProperty("exctnDt")]
        public DateTime DataRealizacao { get; set; }

        /// <summary>
        /// Data em que a operação será (ou foi) liquidada.
        /// </summary>
        [JsonProperty("sttlmDt")]
        public DateTime DataLiquidacao { get; set; }

        /// <summary>
        /// Tipo de operação realizada.
        /// </summary>
        [JsonProperty("TradTxTp")]
        public TipoOperacao TipoOperacao { get; set; }

        /// <summary>
        /// Valor da operação.
        /// </summary>
        [JsonProperty("grssAmt")]
        public double ValorOperacao { get; set; }

        /// <summary>
        /// Instituição Financeira.
        /// </summary>
        [JsonProperty("Pty")]
        public InstituicaoFinanceira InstituicaoFinanceira { get; set; }

        /// <summary>
        /// Retorna a Data em que a operação foi realizada.
        /// </summary>
        [JsonIgnore]
        public string DataRealizacaoFormatada =>
            UtilData.FormataDataDDMMYYYYSeparadorBarra(DataRealizacao);

        /// <summary>
        /// Retorna a Data de liquidazação formata.
        /// </summary>
        [JsonIgnore]
        public string DataLiquidacaoFormatada =>
            UtilData.FormataDataDDMMYYYYSeparadorBarra(DataLiquidacao);

        /// <summary>
        /// Retorna o valor da operação formatada.
        /// </summary>
        [JsonIgnore]
        public string ValorOperacaoFormatado =>
            UtilFormatacao.FormataNumeroComMoeda(ValorOperacao, 2);
    }
}
