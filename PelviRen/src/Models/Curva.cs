/*
 * One point of a bond curve: a reference date with its theoretical and real values, serialized in
 * that fixed key order.
 */
using Newtonsoft.Json;
using System;

namespace PelviRen.Models
{
    public class Curva
    {
        [JsonProperty("referenceDate", Order = 0)]
        public DateTime DataReferencia { get; set; }

        [JsonProperty("theoricalValue", Order = 1)]
        public decimal ValorTeorico { get; set; }

        [JsonProperty("realValue", Order = 2)]
        public decimal ValorReal { get; set; }

        /// <summary>
        /// The date and the decimals are formatted with the current culture.
        /// </summary>
        public override string ToString()
        {
            return $"Data de Referência: {DataReferencia}, Valor Teórico: {ValorTeorico}, Valor Real: {ValorReal}";
        }
    }
}
