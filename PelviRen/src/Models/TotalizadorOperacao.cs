/*
 * Holds an operation's adjusted total, custody fee and adjusted redemption total from JSON, and
 * also exposes the adjusted total as currency text.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    using PelviRen.Utils;

    public class TotalizadorOperacao
    {
        #region Properties

        [JsonProperty("adjstOprnAmt")]
        public double TotalOperacaoAjustado { get; set; }


        /// <summary>
        /// Has no JsonIgnore, so Json.NET also writes this read-only property when serializing.
        /// </summary>
        public string TotalOperacaoAjustadoFormatado => UtilFormatacao.FormataNumeroComMoeda(TotalOperacaoAjustado);

        [JsonProperty("ctdyFee")]
        public double TotalTaxaB3 { get; set; }

        [JsonProperty("redAjstdVal")]
        public double TotalResgateAjustado { get; set; }

        #endregion
    }
}
