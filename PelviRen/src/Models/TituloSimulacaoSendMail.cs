/*
 * Carries the gross redemption, net profitability and bond for a simulation e-mail, under
 * "grssAmt", "netPrb" and "TrsrBd".
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class TituloSimulacaoSendMail
    {
        [JsonProperty("grssAmt")]
        public double ValorBrutoResgate { get; set; }

        [JsonProperty("netPrb")]
        public double RentabilidadeLiquida { get; set; }

        [JsonProperty("TrsrBd")]
        public TituloSendMail Titulo { get; set; }
    }
}
