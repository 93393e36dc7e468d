/*
 * Holds a numeric operation code and its display name as read from JSON.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class TipoOperacao
    {
        [JsonProperty("cd")] public int Codigo { get; set; }

        [JsonProperty("nm")] public string Operacao { get; set; }
    }
}
