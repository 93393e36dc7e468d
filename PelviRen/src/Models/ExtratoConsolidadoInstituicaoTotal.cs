/*
 * Holds an institution's consolidated totals, read from JSON under the InvstrCnsltdPos key of
 * ExtratoConsolidadoInstituicao. It uses the same amount keys as each title row but carries no
 * taxes or fees. Its getters format those totals on each read.
 */
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class ExtratoConsolidadoInstituicaoTotal
    {
        [JsonProperty("invdAmt")]
        public double ValorInvestido { get; set; }

        [JsonProperty("grssAmt")]
        public double ValorBruto { get; set; }

        [JsonProperty("netAmt")]
        public double ValorLiquido { get; set; }

        [JsonProperty("bdQty")]
        public double QuantidadeTotal { get; set; }

        /// <summary>
        /// The blocked total from blckdAmt, shown through ValorBloqueadoFormatado.
        /// </summary>
        [JsonProperty("blckdAmt")]
        public double ValorBloqueado { get; set; }

        #region GetSetTela
        [JsonIgnore]
        public string ValorLiquidoFormatado
        {
            get
            {
                // Every money getter passes two decimal places to FormataNumeroComMoeda; none of
                // them raises a change notification.
                return UtilFormatacao.FormataNumeroComMoeda(ValorLiquido, 2);
            }
        }

        [JsonIgnore]
        public string ValorInvestidoFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorInvestido, 2);
            }
        }

        [JsonIgnore]
        public string ValorBloqueadoFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorBloqueado, 2);
            }
        }

        [JsonIgnore]
        public string ValorBrutoFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorBruto, 2);
            }
        }
        #endregion
    }
}
