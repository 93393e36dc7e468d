using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Code is nullable, so an absent or null cd stays null rather than 0. Name is virtual.
    /// </summary>
    public class SegmentoDeNegocio
    {
        /// <summary>
        /// Código do Segmento de Negócio
        /// </summary>
        [JsonProperty("cd")]
        public int? Code { get; set; }

        /// <summary>
        /// Nome do Segmento de Negócio
        /// </summary>
        [JsonProperty("nm")]
        public virtual string Name { get; set; }
    }
}
