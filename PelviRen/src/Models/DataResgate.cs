/*
 * Wraps one redemption date from JSON key "dt" and offers it as text through
 * UtilData.FormataDataDDMMYYYYSeparadorBarra, which is computed on each read.
 */
using Newtonsoft.Json;
using System;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class DataResgate
    {
        #region Propriedades
        [JsonProperty("dt")]
        public DateTime Data { get; set; }
        #endregion

        #region getSetTela
        public string DataResgateFormatada
        {
            get
            {
                return UtilData.FormataDataDDMMYYYYSeparadorBarra(Data);
            }
        }
        #endregion
    }
}
