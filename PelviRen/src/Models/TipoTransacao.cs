/*
 * Holds a transaction code read from JSON, plus the constants that Titulo compares its
 * CdTipoTransacao against.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class TipoTransacao
    {
        public const int INVESTIR = 1;
        public const int RESGATAR = 2;
        public const int AMBOS = 0;
        [JsonProperty("cd")] public int Codigo { get; set; }
    }
}
