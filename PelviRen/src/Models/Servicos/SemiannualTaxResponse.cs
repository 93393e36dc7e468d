using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Semiannual fees for each operation, read from SmnnlTaxList.
    /// </summary>
    public class SemiannualTaxResponse : BaseB3Response
    {
        /// <summary>
        /// Lista detalhada das taxas semestrais das operações
        /// </summary>
        [JsonProperty("SmnnlTaxList")]
        public List<TaxaSemestral> Taxas { get; set; }
    }
}
