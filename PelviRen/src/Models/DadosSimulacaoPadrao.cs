/*
 * Maps the two default simulation fees from JSON keys ctdyFee and ptyFee.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class DadosSimulacaoPadrao
    {
        [JsonProperty("ctdyFee")]
        public double TaxaCustodiaTD { get; set; }

        [JsonProperty("ptyFee")]
        public double TaxaAdministracaoTD { get; set; }
    }
}
