/*
 * Describes a bond type read from JSON and adds a display string built from the GrPr day count.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class TipoTitulo
    {
        [JsonProperty("cd")] public int Codigo { get; set; }

        [JsonProperty("nm")] public string Nome { get; set; }

        [JsonProperty("ctdyRate")] public decimal CtdyRate { get; set; }

        [JsonProperty("grPr")] public int GrPr { get; set; }

        /// <summary>
        /// Not serialized; for a GrPr of 30 it yields "30 dias corridos".
        /// </summary>
        [JsonIgnore]
        public string TempoDeCarenciaFormatado => string.Format("{0} dias corridos", GrPr);
    }
}
