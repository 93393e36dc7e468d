/*
 * Bond identity and dates from JSON, plus display values derived from the bond name on each read.
 */
using System;
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.ValueObjects.Retirement
{
    public class TreasuryBond
    {
        [JsonProperty("treasuryBondCode")]
        public int TreasuryBondCode { get; set; }

        [JsonProperty("treasuryBondName")]
        public string TreasuryBondName { get; set; }

        /// <summary>
        /// If a date key is missing, the DateTime keeps its default, DateTime.MinValue.
        /// </summary>
        [JsonProperty("maturityDate")]
        public DateTime MaturityDate { get; set; }

        [JsonProperty("conversionDate")]
        public DateTime ConversionDate { get; set; }

        /// <summary>
        /// A fixed value, the same for every bond regardless of its data.
        /// </summary>
        [JsonIgnore]
        public string CorTitulo => "#A253A5";

        [JsonIgnore]
        public string AnoTitulo => PelviRen.Utils.UtilFormatacao.RetirarCaracteresNaoNumericosParaTitulo(TreasuryBondName);

        [JsonIgnore]
        public string NomeTituloFormatado =>
            PelviRen.Utils.UtilFormatacao.RetirarCaracteresNumericos(TreasuryBondName);

        [JsonIgnore]
        public string LegendaNomeTitulo => PelviRen.Utils.UtilFormatacao.AjustaLegendaTitulo(TreasuryBondName);
    }
}
