using System;
using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Rentabilidade
    /// </summary>
    public class Rentabilidade
    {
        /// <summary>
        /// Data de investimento.
        /// </summary>
        [JsonProperty("dt")]
        public DateTime DataInvestimento { get; set; }

        /// <summary>
        /// Preço real nessa data.
        /// </summary>
        [JsonProperty("pric")]
        public double PrecoReal { get; set; }

        /// <summary>
        /// Preço teórico nessa data.
        /// </summary>
        [JsonProperty("thrlPric")]
        public double PrecoTeorico { get; set; }
    }
}
