/*
 * Maps a JSON object that holds an institution and two blocks of one consolidated-statement type,
 * read as rates and as totals.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class TaxaSemestral
    {
        [JsonProperty("Pty")] public InstituicaoFinanceira Instituicao { get; set; }

        [JsonProperty("TrsrBdTradg")] public ExtratoConsolidadoInstituicaoTitulo Taxas { get; set; }

        [JsonProperty("InvstrCnsltdPos")] public ExtratoConsolidadoInstituicaoTitulo Totalizador { get; set; }
    }
}
