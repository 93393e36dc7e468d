/*
 * Carries the bond fields sent by mail. Here the maturity date stays a string, whereas in Titulo
 * it is a DateTime.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace PelviRen.Models
{
    public class TituloSendMail : BindableBase
    {
        [JsonProperty("cd")] public int Codigo { get; set; }

        [JsonProperty("mtrtyDt")] public string DataVencimento { get; set; }

        [JsonProperty("nm")] public string Nome { get; set; }


        [JsonProperty("proftBdFee")] public double RentabilidadePrefixadaTitulo { get; set; }
    }
}
